/*
 * Holds the editable settings of one text box: its name, width and X/Y position, and a single
 * registry target of key path, value name and value type that the box reads from and writes to.
 * The attributes group these into the Control, Registry Settings and User Interface categories of
 * a property grid, and the type is edited through the CbTypeBox converter. Each accessor copies
 * straight to or from its backing field without checks.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace TweakerIDE
{
    class txtControlProperties
    {
        private string _regKeyPath;
        /// <summary>
        /// Starts null, unlike ChkControlProperties, whose checked-state type defaults to "String".
        /// </summary>
        private string _cbType;
        private string _valuename;

        private int _width;

        private string _name;
        private int _x;
        private int _y;

        /// <summary>
        /// ReadOnly only blocks editing in the property grid; the public setter still lets code
        /// assign the name.
        /// </summary>
        [ReadOnly(true)]
        [Description("TextBox Name")]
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

        /// <summary>
        /// Stored exactly as typed, hive prefix included; nothing here checks that the key or hive
        /// exists.
        /// </summary>
        [Category("Registry Settings")]
        [Description("Registry Path to be Read/Set, e.g. HKEY_CURRENT_USER\\Software\\Policies")]
        public string RegKeyPath
        {
            get
            {
                return _regKeyPath;
            }

            set
            {
                _regKeyPath = value;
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

        [Category("Registry Settings")]
        [Description("Value Name to be Read/Set, e.g. NoSearchBox, DisableRegistryTools, DisableCMD")]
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

        /// <summary>
        /// Width, X and Y take any integer with no bounds, so zero, negative or off-screen values
        /// are kept as given.
        /// </summary>
        [Category("User Interface")]
        [Description("Textbox Width")]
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
