using System;
using System.ComponentModel;

namespace TweakerIDE
{
    /// <summary>
    /// Offers the value types that the designer writes to the registry as a drop-down list in the
    /// property grid.
    /// </summary>
    class CbTypeBox : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new string[] { "String", "DWORD" });
        }
    }
}
