/*
 * Holds the editable settings of one button on the designed page as plain get/set properties, with
 * no checks and no links between them. The Category and Description attributes are what a
 * PropertyGrid reads to group the rows and show help text. "(Settings)" is listed ahead of "User
 * Interface" because the grid orders categories alphabetically and a parenthesis sorts before
 * letters.
 */
using System;
using System.ComponentModel;

namespace TweakerIDE
{
    class BtnControlProperties
    {
        /// <summary>
        /// Strings start as null and the four numbers as 0 until something sets them.
        /// </summary>
        private string _caption;
        private string _startProcess;
        private string _windowStyle;
        private int _height;
        private int _width;
        private int _x;
        private int _y;

        [Category("(Settings)")]
        [Description("Text/Caption of Button Control")]
        public string Caption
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

        [Category("(Settings)")]
        [Description("File or command to start when clicked, e.g. notepad.exe, F5, {CheckBox1}/r, {monitoroff}/c")]
        public string StartProcess
        {
            get
            {
                return _startProcess;
            }

            set
            {
                // Any string is stored as given, so the example forms in the description are
                // neither parsed nor checked here.
                _startProcess = value;
            }
        }

        [Category("(Settings)")]
        [Description("Window of the started process: Normal or Hidden")]
        public string WindowStyle
        {
            get
            {
                return _windowStyle;
            }

            set
            {
                // The setter keeps any text; nothing here narrows it to Normal or Hidden.
                _windowStyle = value;
            }
        }

        [Category("User Interface")]
        [Description("Button Height")]
        public int Height
        {
            get
            {
                return _height;
            }

            set
            {
                // Zero or negative sizes are stored unchanged.
                _height = value;
            }
        }

        [Category("User Interface")]
        [Description("Button Width")]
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
