// Stand-in for DevExpress: the DevExpress.XtraEditors controls and DevExpress.Utils.Svg.SvgImage that
// frmCountResults uses, built on System.Windows.Forms. Only the members the form calls are here.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils.Svg
{
    /// <summary>An SVG image as read from a resource; nothing draws it.</summary>
    public class SvgImage
    {
        public SvgImage(Stream stream)
        {
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public FormIconOptions IconOptions { get; } = new FormIconOptions();
    }

    public class FormIconOptions
    {
        public SvgImage SvgImage { get; set; }
    }

    public class SimpleButton : Button
    {
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new CheckEditProperties(this);
        }

        public CheckEditProperties Properties { get; }
    }

    public class CheckEditProperties : ISupportInitialize
    {
        readonly CheckEdit owner;

        internal CheckEditProperties(CheckEdit owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels split at a fixed position: Panel1 left of Panel2 when Horizontal, else above it.</summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        bool horizontal = true;
        int splitterPosition = 100;

        public SplitContainerControl()
        {
            // Docking runs from the last control added to the first, so Panel2 fills what Panel1 leaves.
            Controls.Add(Panel2);
            Controls.Add(Panel1);
            Arrange();
        }

        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel();
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel { Dock = DockStyle.Fill };

        public bool IsSplitterFixed { get; set; }

        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; Arrange(); }
        }

        public int SplitterPosition
        {
            get { return splitterPosition; }
            set { splitterPosition = value; Arrange(); }
        }

        void Arrange()
        {
            Panel1.Dock = horizontal ? DockStyle.Left : DockStyle.Top;
            if (horizontal)
                Panel1.Width = splitterPosition;
            else
                Panel1.Height = splitterPosition;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
