using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace TweakerIDE
{    
    class TabControlProperties
    {
        private string _progname;
        private string _caption;
        private string _author;
        private string _icon;
        private string _copyright;
        private string _license;
        private int _height;
        private int _width;
        private string _version;

        [Category("Program Settings")]
        [Description("Program Version")]
        public string ProgVersion
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }

        [Category("Program Settings")]
        [Description("Program Name")]
        public string ProgName
        {
            get
            {
                return _progname;
            }

            set
            {
                _progname = value;
            }
        }

        [Category("Program Settings")]
        [Description("Author of the program")]
        public string Author
        {
            get
            {
                return _author;
            }

            set
            {
                _author = value;
            }
        }        

        [Category("Program Settings")]
        [Description("Copyright")]
        public string Copyright
        {
            get
            {
                return _copyright;
            }

            set
            {
                _copyright = value;
            }
        }

        [Category("Program Settings")]
        [Description("Program License")]
        public string LicenseAgreement
        {
            get
            {
                return _license;
            }

            set
            {
                _license = value;
            }
        }

        [Category("Program Settings")]
        [Editor(typeof(IconFileNameEditor), typeof(UITypeEditor))]
        [Description("Program Icon")]
        public string ProgIcon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;
            }
        }

        /// <summary>
        /// Reads and writes _caption, so the tab caption and Name are one and the same value.
        /// </summary>
        [Category("(User Interface)")]
        [Description("Tab Caption")]
        public string Name
        {
            get
            {
                return _caption;
            }

            set
            {
                _caption = value;
            }
        }

        /// <summary>
        /// Height and Width accept any integer, including zero or negatives; no minimum is enforced
        /// here.
        /// </summary>
        [Category("(User Interface)")]
        [Description("Tab Height")]
        public int Height
        {
            get
            {
                return _height;
            }

            set
            {
                _height = value;
            }
        }

        [Category("(User Interface)")]
        [Description("Tab Width")]
        public int Width
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
            }
        }
    }


    /// <summary>
    /// Keeps one OpenFileDialog for the life of the editor instance, so the last chosen file name
    /// carries over between edits made through the same instance.
    /// </summary>
    class IconFileNameEditor : UITypeEditor
    {
        OpenFileDialog OpenFileDialog2 = new OpenFileDialog();

        /// <summary>
        /// Modal style makes the grid show a button that opens EditValue's dialog instead of an
        /// inline drop-down.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Preloads the dialog with the current path so it opens on that file; a null value
            // leaves whatever file name the dialog last held.
            if( value != null)
            {
                OpenFileDialog2.FileName = value.ToString();
            }
                      
            OpenFileDialog2.Filter = "Icon files (*.ico)|*.ico";

            // On OK the selected full path becomes the new value; on Cancel the base
            // UITypeEditor.EditValue hands back the passed value, so the property keeps its old
            // path.
            if (OpenFileDialog2.ShowDialog() == DialogResult.OK)
            {
                return OpenFileDialog2.FileName;
            }
            else
            {
                return base.EditValue(context, provider, value);
            }
        }
    }
}
