/*
 * Holds the caption and position of one label as plain stored values for the property grid. Unlike
 * the button settings it has no width or height, and X and Y are kept as given, negative numbers
 * included.
 */
using System;
using System.ComponentModel;

namespace TweakerIDE
{
    class LblControlProperties
    {
        /// <summary>
        /// Caption starts as null until set.
        /// </summary>
        private string _caption;
        private int _x;
        private int _y;

        [Category("(Settings)")]
        [Description("Text/Caption of Label Control")]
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
