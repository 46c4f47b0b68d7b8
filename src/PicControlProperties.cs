/*
 * Holds the settings of one picture box: where the image path lives in the registry, the image to
 * show, how that image may be changed, and the box's size and place. Each property just stores and
 * returns its field, so nothing here ties RegPath, ValueName and ValueType together or checks
 * them. The attributes shape how a PropertyGrid shows the object: ReadOnly greys out Name, and
 * CbTypeBox turns ValueType into a drop-down.
 */
using System;
using System.ComponentModel;

namespace TweakerIDE
{
    class PicControlProperties
    {
        private string _name;
        private string _regPath;
        private string _valuename;
        /// <summary>
        /// Backs the ValueType property; the field and property names differ.
        /// </summary>
        private string _cbType;
        private string _image;
        private string _pictureBoxStyle;
        private int _height;
        private int _width;
        private int _x;
        private int _y;

        /// <summary>
        /// ReadOnly only stops editing in the grid; code can still assign Name through the setter.
        /// </summary>
        [ReadOnly(true)]
        [Description("PictureBox Name")]
        [Category("Control")]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        [Category("Registry Settings")]
        [Description("Registry Path that holds the path of the image, e.g. HKEY_CURRENT_USER\\Control Panel\\Desktop")]
        public string RegPath
        {
            get
            {
                return _regPath;
            }

            set
            {
                _regPath = value;
            }
        }

        [Category("Registry Settings")]
        [Description("Value Name that holds the path of the image, e.g. Wallpaper")]
        public string ValueName
        {
            get
            {
                return _valuename;
            }

            set
            {
                _valuename = value;
            }
        }

        [Category("Registry Settings")]
        [TypeConverter(typeof(CbTypeBox))]
        [Description("Value Name TYPE to be Read/Set, e.g. DWORD, STRING")]
        public string ValueType
        {
            get
            {
                return _cbType;
            }

            set
            {
                _cbType = value;
            }
        }

        [Category("Picture")]
        [Description("Path of the image file to show, e.g. C:\\Windows\\Web\\Wallpaper\\img0.jpg")]
        public string Image
        {
            get
            {
                return _image;
            }

            set
            {
                _image = value;
            }
        }

        /// <summary>
        /// Stored as free text; unlike ValueType, no list of allowed styles is attached.
        /// </summary>
        [Category("Picture")]
        [Description("View and Set lets the user of the tool replace the image by clicking it")]
        public string PictureBoxStyle
        {
            get
            {
                return _pictureBoxStyle;
            }

            set
            {
                _pictureBoxStyle = value;
            }
        }

        [Category("User Interface")]
        [Description("PictureBox Height")]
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

        [Category("User Interface")]
        [Description("PictureBox Width")]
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

        [Category("User Interface")]
        [Description("Distance from the Left")]
        public int X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }

        [Category("User Interface")]
        [Description("Distance from the Top")]
        public int Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }
    }
}
