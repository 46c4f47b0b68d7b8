/*
 * Holds the editable settings of one checkbox control as a plain property bag. It stores a caption
 * and an X/Y position, plus two parallel groups of registry settings: key path, value name, value
 * type and value data. Members ending in 1 sit in the CHECKED category and members ending in 2 in
 * the UNCHECKED category, which also holds a delete flag. The Category and Description attributes
 * group and caption the properties in a property grid, and the two type properties are edited
 * through the CbTypeBox converter. Every accessor reads or writes its backing field directly with
 * no validation, so any string, null or integer is kept as given.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace TweakerIDE
{
    [DefaultProperty("Text")]
    class ChkControlProperties
    {
        Font _wFont = SystemFonts.CaptionFont;
        private string _name;
        private string _regKeyPath1;
        private string _regKeyPath2;

        /// <summary>
        /// The CHECKED type starts as "String", so a new checkbox has a type for its checked state
        /// before any edit, while _cbType2 stays null until something assigns it.
        /// </summary>
        private string _cbType1 = "String";
        private string _cbType2;

        private string _valuename1;
        private string _valuename2;

        private string _datavalue1;
        private string _datavalue2;

        private bool _deleteValueUnchecked;

        private int _x;
        private int _y;

        /// <summary>
        /// Only stores the flag; nothing in this class deletes any registry value, so whatever
        /// reads this object decides what a true value does to RegKeyPath2 and Value_Name2.
        /// </summary>
        [Category("UNCHECKED")]
        [Description("Deletes the Registry settings when UNCHECKED, e.g. DisableRegistryTools will be deleted when Unchecked")]
        public bool DeleteWhenUnchecked
        {
            get
            {
                return _deleteValueUnchecked;
            }

            set
            {
                _deleteValueUnchecked = value;
            }
        }

        [Category("UNCHECKED")]
        [Description("Registry Path to be Set when the CheckBox is UNCHECKED, e.g. HKEY_CURRENT_USER\\Software\\Policies")]
        public string RegKeyPath2
        {
            get
            {
                return _regKeyPath2;
            }

            set
            {
                _regKeyPath2 = value;
            }
        }

        /// <summary>
        /// Kept as a string whatever ValueType2 says, e.g. "1" for a DWORD; no parsing or range
        /// check happens here, so a non-numeric value paired with a DWORD type is stored unchanged.
        /// </summary>
        [Category("UNCHECKED")]
        [Description("Value Data to be Set if UNCHECKED, e.g. 1 or 0 for DWORD Type")]
        public string ValueData2
        {
            get
            {
                return _datavalue2;
            }

            set
            {
                _datavalue2 = value;
            }
        }

        [Category("CHECKED")]
        [Description("Value Data to be Set if CHECKED, e.g. 1 or 0 for DWORD Type")]
        public string ValueData1
        {
            get
            {
                return _datavalue1;
            }

            set
            {
                _datavalue1 = value;
            }
        }

        [Category("UNCHECKED")]
        [Description("Value Name to be Set for UNCHECKED group, e.g. NoSearchBox, DisableRegistryTools, DisableCMD")]
        public string Value_Name2
        {
            get
            {
                return _valuename2;
            }

            set
            {
                _valuename2 = value;
            }
        }

        [Category("CHECKED")]
        [Description("Value Name to be Set for CHECKED group, e.g. NoSearchBox, DisableRegistryTools, DisableCMD")]
        public string Value_Name1
        {
            get
            {
                return _valuename1;
            }

            set
            {
                _valuename1 = value;
            }
        }

        /// <summary>
        /// Starts null, unlike ValueType1; the grid edits it through CbTypeBox, but the setter
        /// itself accepts any string, including null.
        /// </summary>
        [Category("UNCHECKED")]
        [TypeConverter(typeof(CbTypeBox))]
        [Description("Value Name TYPE to be Set when the CheckBox is UNCHECKED, e.g. DWORD, STRING ")]
        public string ValueType2
        {
            get
            {
                return _cbType2;
            }

            set
            {
                _cbType2 = value;
            }
        }
        /// <summary>
        /// Defaults to "String" through _cbType1; code can still assign any string, since the
        /// converter only affects editing in the grid.
        /// </summary>
        [Category("CHECKED")]
        [TypeConverter(typeof(CbTypeBox))]
        [Description("Value Name TYPE to be Set when the CheckBox is CHECKED, e.g. DWORD, STRING ")]
        public string ValueType1
        {
            get
            {
                return _cbType1;
            }

            set
            {
                _cbType1 = value;
            }
        }

        /// <summary>
        /// Stored exactly as typed, hive prefix included; nothing here checks that the path names
        /// an existing key.
        /// </summary>
        [Category("CHECKED")]
        [Description("Registry Path to be Set when the CheckBox is CHECKED, e.g. HKEY_CURRENT_USER\\Software\\Policies")]
        public string RegKeyPath1
        {
            get
            {
                return _regKeyPath1;
            }

            set
            {
                _regKeyPath1 = value;
            }
        }

        /// <summary>
        /// Backed by _name, so the caption is the only name this object carries.
        /// </summary>
        [Category("(Settings)")]
        [Description("Text/Caption of CheckBox Control")]
        public string Caption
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
        /// X and Y are plain integers with no bounds, so negative or off-screen positions are
        /// stored as given.
        /// </summary>
        [Category("(Settings)")]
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

        [Category("(Settings)")]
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
