/*
 * Backs up and restores the registry entries and image files that a form's CheckBox, TextBox and
 * PictureBox controls point at, using each control's settings in Controls.xml as read through
 * SavetoXML.Info. MapAndBackupTheEntries writes one string record per control, named after the
 * control, under HKEY_CURRENT_USER\Software\RegDevelop\Default\{ProgramGuid}, or under its View
 * subkey when ViewOnly is set, and keeps .reg exports and image copies in
 * tools\default\{ProgramGuid}. BackupIsEnabled tells whether such records exist, and RestoreEntry
 * reads them back through DeleteValueName, DeleteSubKey and SubKeyExist, which take HIVE\sub\key
 * paths. Each Info call reloads the shared toXML fields, so lookups for a control and for "Form0"
 * must run in the order the code uses them.
 */
namespace TweakerIDE
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Deletes one value from a key under the hive named by StrHive, opening the key with write
        /// access. Only the three hive names in the switch do anything; any other name leaves the
        /// switch with no change. An empty ValueName targets the key's default value, which
        /// RestoreEntry relies on.
        /// </summary>
        private void DeleteValueName(string StrHive, string RegPath, string ValueName)
        {
            try
            {
                switch (StrHive)
                {
                    case "HKEY_LOCAL_MACHINE":
                        // Both DeleteValue overloads used in this switch throw when the value is
                        // missing, so the catch below sees the same message for all three hives.
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegPath, true)) key.DeleteValue(ValueName);
                        break;

                    case "HKEY_CURRENT_USER":
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegPath, true)) key.DeleteValue(ValueName, true);
                        break;

                    case "HKEY_CLASSES_ROOT":
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegPath, true)) key.DeleteValue(ValueName, true);
                        break;
                }
            }
            catch (Exception exception)
            {
                // A missing value counts as already deleted and is passed over quietly; any other
                // failure is shown in a message box and the method returns.
                if (exception.Message == "No value exists with that name.")
                {
                    return;
                }
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Deletes a whole key tree given as a full path: the text before the first backslash picks
        /// the hive and the rest is the subkey. A path without a backslash makes IndexOf return -1,
        /// Substring throws, and the catch shows the error.
        /// </summary>
        private void DeleteSubKey(string RegPath)
        {
            try
            {
                // Example: "HKEY_CLASSES_ROOT\Foo\Bar" switches on "HKEY_CLASSES_ROOT"; a hive
                // name not listed here falls out of the switch with nothing deleted.
                switch (RegPath.Substring(0, RegPath.IndexOf(@"\")))
                {
                    case "HKEY_LOCAL_MACHINE":
                        // Paths ending in "command" (any letter case) are cut before the delete.
                        // The kept part starts after the hive's backslash and is Length - 26
                        // characters long (18 + 8 = 26).
                        if (RegPath.Substring(RegPath.Length - 7).ToLower() == "command")
                        {
                            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1, (RegPath.Length - 18) - 8));
                        }
                        else
                        {
                            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1));
                        }
                        break;

                    case "HKEY_CURRENT_USER":
                        if (RegPath.Substring(RegPath.Length - 7).ToLower() == "command")
                        {
                            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1, (RegPath.Length - 18) - 8));
                        }
                        else
                        {
                            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1));
                        }
                        break;

                    case "HKEY_CLASSES_ROOT":
                        if (RegPath.Substring(RegPath.Length - 7).ToLower() == "command")
                        {
                            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1, (RegPath.Length - 18) - 8));
                        }
                        else
                        {
                            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(RegPath.Substring(RegPath.IndexOf(@"\") + 1));
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                // A key that is already gone is the wanted end state, so that error is ignored;
                // every other error goes to a message box.
                if (exception.Message == "Cannot delete a subkey tree because the subkey does not exist.")
                {
                    return;
                }
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Tells whether a key given as HIVE\path exists under HKEY_LOCAL_MACHINE,
        /// HKEY_CURRENT_USER or HKEY_CLASSES_ROOT; any other hive gives false. With FindSubKeys
        /// set, it is true only when the key exists and has at least one subkey. Keys are opened
        /// read-only, and a non-blank path without a backslash throws from Substring, since this
        /// method has no catch.
        /// </summary>
        private bool SubKeyExist(string RegistryPath, bool FindSubKeys)
        {
            // Null, empty and all-space paths count as missing before any parsing.
            if ((RegistryPath == null) || (RegistryPath.Trim() == ""))
            {
                return false;
            }
            else
            {
                Microsoft.Win32.RegistryKey key;
                string[] subKeyNames;
                // HKEY_LOCAL_MACHINE is handled after this block, by falling past it; the prefix
                // is recomputed for each comparison.
                if (RegistryPath.Substring(0, RegistryPath.IndexOf(@"\")) != "HKEY_LOCAL_MACHINE")
                {
                    if (RegistryPath.Substring(0, RegistryPath.IndexOf(@"\")) == "HKEY_CURRENT_USER")
                    {
                        key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryPath.Substring(RegistryPath.IndexOf(@"\") + 1));
                        // This using covers only the next if statement, so the key is disposed
                        // once that if completes; the later check only compares the variable with
                        // null, which still works after disposal.
                        using (key)
                        if (FindSubKeys && (key != null))
                        {
                            subKeyNames = key.GetSubKeyNames();
                            // GetUpperBound(0) is -1 for an empty array, so this is true for one
                            // or more subkeys; an array of 2 names gives 1.
                            if (subKeyNames.GetUpperBound(0) >= 0)
                            {
                                return true;
                            }
                            return false;
                        }
                        // With FindSubKeys set and no key, neither branch returns and control
                        // reaches the return false that ends the outer block.
                        if (!FindSubKeys)
                        {
                            if (key != null)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                    else if (RegistryPath.Substring(0, RegistryPath.IndexOf(@"\")) == "HKEY_CLASSES_ROOT")
                    {
                        key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(RegistryPath.Substring(RegistryPath.IndexOf(@"\") + 1));
                        using (key)
                        if (FindSubKeys && (key != null))
                        {
                            subKeyNames = key.GetSubKeyNames();
                            if (subKeyNames.GetUpperBound(0) >= 0)
                            {
                                return true;
                            }
                            return false;
                        }
                        // This check skips the FindSubKeys test, but it is reached only when
                        // FindSubKeys is false or the key is null, which gives the same results as
                        // the HKEY_CURRENT_USER branch.
                        if (key != null)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                // Reached only for HKEY_LOCAL_MACHINE, with the same rules as the branches above.
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryPath.Substring(RegistryPath.IndexOf(@"\") + 1));
                using (key)
                if (FindSubKeys && (key != null))
                {
                    subKeyNames = key.GetSubKeyNames();
                    if (subKeyNames.GetUpperBound(0) >= 0)
                    {
                        return true;
                    }
                    return false;
                }
                if (key != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Tells whether the backup key for this program holds a record for a control that
        /// Controls.xml still matches. Form0's ViewOnly flag picks the View subkey or the main key,
        /// and a missing key gives false.
        /// </summary>
        private bool BackupIsEnabled()
        {
            try
            {
                Microsoft.Win32.RegistryKey key;
                SavetoXML toXML = new SavetoXML();
                // Form0 is loaded first, since the key path needs its ProgramGuid and ViewOnly.
                toXML.Info(@"Controls.xml", "Form0");
                if (toXML.ViewOnly)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\RegDevelop\Default\View\" + toXML.ProgramGuid, true);
                }
                else
                {
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\RegDevelop\Default\" + toXML.ProgramGuid, true);
                }
                using (key)
                if (key != null)
                {
                    string matchString = "";
                    foreach (string valueName in key.GetValueNames())
                    {
                        // Reloads toXML for this value name; the comparisons below count a strID
                        // equal to the value name as a match. The key path was built already, so
                        // the Form0 fields being replaced here does no harm.
                        toXML.Info(@"Controls.xml", valueName);
                        // Strips every digit, so "CheckBox12" becomes "CheckBox"; only PictureBox,
                        // CheckBox and TextBox names are checked and other value names are
                        // skipped.
                        matchString = Regex.Replace(valueName, "[0-9]", "");
                        if (matchString == "PictureBox")
                        {
                            if (valueName == toXML.strID)
                            {
                                return true;
                            }
                            continue;
                        }
                        if ((matchString != "CheckBox") && (matchString != "TextBox"))
                        {
                            continue;
                        }
                        if (valueName == toXML.strID)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
            catch (Exception exception)
            {
                // A null-argument error counts as no backup; other errors show the full exception
                // text and also give false.
                if (exception.Message.IndexOf("Value cannot be null") >= 0)
                {
                    return false;
                }
                MessageBox.Show(exception.ToString());
            }
            return false;
        }

        /// <summary>
        /// Records the current registry state behind every CheckBox, TextBox and PictureBox so that
        /// RestoreEntry can later undo changes. Each record is a string value named after the
        /// control under the Form0 ProgramGuid key, or its View subkey when ViewOnly is set. Loop
        /// bounds come from ControlsCount over Controls.xml, and index i reads the i-th element of
        /// CheckBoxArray, TextBoxArray or PictureBoxArray, so those arrays must hold at least that
        /// many controls.
        /// </summary>
        private void MapAndBackupTheEntries()
        {
            SavetoXML toXML = new SavetoXML();
            int index;
            // ControlsCount runs again each time the loop condition is tested.
            for (index = 0; index < toXML.ControlsCount("Controls.xml", "CheckBox"); index++)
            {
                // Loads this check box's settings; whether valuename1 is "(default)" and whether
                // datavalue1 is empty pick one of the four branches below, each storing one
                // record.
                toXML.Info(@"Controls.xml", this.CheckBoxArray[index].Name);
                try
                {
                    if ((toXML.valuename1.ToLower() == "(default)") && (toXML.datavalue1 != ""))
                    {
                        // Form0 is loaded after the control so ProgramGuid and ViewOnly are
                        // current; regKeyPath1 is still read below, so the control's path must
                        // still be in toXML after this call.
                        toXML.Info(@"Controls.xml", "Form0");
                        // Registry.GetValue with a null name reads the default value and returns
                        // null both when the key is missing and when it has no default value,
                        // which is why SubKeyExist separates those two cases below.
                        if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null) != null)
                        {
                            if (toXML.ViewOnly)
                            {
                                // The record holds the current default data as text, and the key
                                // is then exported to tools\default\{ProgramGuid}\{control name}.
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null).ToString(), Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null).ToString(), Microsoft.Win32.RegistryValueKind.String);
                            }
                            // These relative paths resolve against the process's current
                            // directory.
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            this.ExportRegistry(toXML.regKeyPath1, (@"tools\default\" + toXML.ProgramGuid + @"\") + this.CheckBoxArray[index].Name);
                        }
                        else if (!this.SubKeyExist(toXML.regKeyPath1, false))
                        {
                            // The key is missing, so the record is the ProgramGuid itself, which
                            // RestoreEntry reads as nothing having been there and answers by
                            // deleting the key.
                            this.RegData = "SubKey doesn't exist";
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                        else if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null) == null)
                        {
                            // The key exists without a default value; the record is the key path,
                            // which RestoreEntry uses to delete any default value set later, and
                            // the key is exported too.
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            this.ExportRegistry(toXML.regKeyPath1, (@"tools\default\" + toXML.ProgramGuid + @"\") + this.CheckBoxArray[index].Name);
                        }
                    }
                    else if ((toXML.valuename1.ToLower() == "(default)") && (toXML.datavalue1 == ""))
                    {
                        toXML.Info(@"Controls.xml", "Form0");
                        // With no data given, only the key's existence matters: the check box is
                        // ticked to match, and an existing key is recorded by its path and
                        // exported.
                        if (this.SubKeyExist(toXML.regKeyPath1, false))
                        {
                            this.CheckBoxArray[index].Checked = true;
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            this.ExportRegistry(toXML.regKeyPath1, (@"tools\default\" + toXML.ProgramGuid + @"\") + this.CheckBoxArray[index].Name);
                            this.RegData = "SubKey Exists";
                        }
                        else
                        {
                            // A missing key leaves the box unticked and records ProgramGuid.
                            this.CheckBoxArray[index].Checked = false;
                            this.RegData = "SubKey doesn't exist";
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                    }
                    else if ((toXML.valuename1.ToLower() != "(default)") && (toXML.datavalue1 == ""))
                    {
                        toXML.Info(@"Controls.xml", "Form0");
                        // For a named value with no data given, an existing value is recorded only
                        // by the fixed text kept in RegData, so RestoreEntry leaves that value
                        // alone; a missing one records ProgramGuid.
                        if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null) != null)
                        {
                            this.RegData = "Value Name Exists But no Data";
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, this.RegData, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, this.RegData, Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                        else if (toXML.ViewOnly)
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        toXML.Info(@"Controls.xml", "Form0");
                        // For a named value with data, the current data is recorded as text; a
                        // DWORD of 1 is stored as "1", and RestoreEntry writes it back by the
                        // control's cbType1.
                        if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null) != null)
                        {
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null).ToString(), Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null).ToString(), Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                        else if (toXML.ViewOnly)
                        {
                            // SetValue without a kind stores a string value here, matching the
                            // other branches.
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.CheckBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Registry.GetValue and SetValue throw with this message when the path does
                    // not start with a hive name, such as a blank regKeyPath1; such controls are
                    // skipped silently and the loop goes on.
                    if (exception.Message != "Registry key name must start with a valid base key name.")
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
            }
            for (index = 0; index < toXML.ControlsCount("Controls.xml", "TextBox"); index++)
            {
                try
                {
                    // Both lookups sit inside the try, so a failure here only skips this text box.
                    toXML.Info(@"Controls.xml", this.TextBoxArray[index].Name);
                    toXML.Info(@"Controls.xml", "Form0");
                    // A default value with a blank path falls to the named-value branch below,
                    // where GetValue throws the base-key message and the control is skipped.
                    if ((toXML.valuename1.ToLower() == "(default)") && (toXML.regKeyPath1.Trim() != ""))
                    {
                        if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null) != null)
                        {
                            if (toXML.ViewOnly)
                            {
                                // Text boxes record the box's current Text rather than the
                                // registry data, then export the key.
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, this.TextBoxArray[index].Text, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, this.TextBoxArray[index].Text, Microsoft.Win32.RegistryValueKind.String);
                            }
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            this.ExportRegistry(toXML.regKeyPath1, (@"tools\default\" + toXML.ProgramGuid + @"\") + this.TextBoxArray[index].Name);
                        }
                        // This test runs after the first one rather than as its else: for the
                        // three hives SubKeyExist handles, a default value that was found means
                        // the key exists, so neither branch below replaces the record just
                        // written.
                        if (!this.SubKeyExist(toXML.regKeyPath1, false))
                        {
                            if (toXML.ViewOnly)
                            {
                                // A missing key records ProgramGuid; a key without a default value
                                // records its path and is exported.
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                            }
                        }
                        else if (this.SubKeyExist(toXML.regKeyPath1, false) && (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null) == null))
                        {
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.regKeyPath1, Microsoft.Win32.RegistryValueKind.String);
                            }
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            this.ExportRegistry(toXML.regKeyPath1, (@"tools\default\" + toXML.ProgramGuid + @"\") + this.TextBoxArray[index].Name);
                        }
                    }
                    // For a named value, one that is present stores the box's current text, and a
                    // missing one stores the ProgramGuid marker.
                    else if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null) != null)
                    {
                        if (toXML.ViewOnly)
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, this.TextBoxArray[index].Text, Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, this.TextBoxArray[index].Text, Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        if (toXML.ViewOnly)
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.TextBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                }
                catch (Exception exception)
                {
                    if (exception.Message != "Registry key name must start with a valid base key name.")
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
            }
            // The picture loop has no try, so an error here ends the method and reaches the
            // caller.
            for (index = 0; index < toXML.ControlsCount("Controls.xml", "PictureBox"); index++)
            {
                toXML.Info(@"Controls.xml", this.PictureBoxArray[index].Name);
                // Only a control whose strID matches its name after the lookup is handled.
                if (toXML.strID == this.PictureBoxArray[index].Name)
                {
                    // Without a FilePath, the picture's registry value is backed up like a check
                    // box's: its current data if present, otherwise ProgramGuid.
                    if ((toXML.FilePath.Trim() == "") || (toXML.FilePath == null))
                    {
                        if ((toXML.regKeyPath1.Trim() != "") && (toXML.regKeyPath1 != null))
                        {
                            toXML.Info(@"Controls.xml", "Form0");
                            if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null) != null)
                            {
                                if (toXML.ViewOnly)
                                {
                                    // Passing the data object with kind String stores it as text.
                                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\\View\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null), Microsoft.Win32.RegistryValueKind.String);
                                }
                                else
                                {
                                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null), Microsoft.Win32.RegistryValueKind.String);
                                }
                            }
                            else
                            {
                                if (toXML.ViewOnly)
                                {
                                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\\View\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                                }
                                else
                                {
                                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, toXML.ProgramGuid, Microsoft.Win32.RegistryValueKind.String);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a FilePath, the image file itself is the backup: it is copied into
                        // tools\default\{ProgramGuid} under the control's name plus the image's
                        // extension, and the record holds the source path.
                        string imagePath = toXML.FilePath.Trim();
                        toXML.Info(@"Controls.xml", "Form0");
                        // An earlier copy is set to Normal attributes, which clears read-only,
                        // then deleted, because File.Copy without overwrite throws when the target
                        // exists. This runs even when the image is missing, and then no new copy
                        // replaces it.
                        if (File.Exists(@"tools\default\" + toXML.ProgramGuid + @"\" + this.PictureBoxArray[index].Name + Path.GetExtension(imagePath)))
                        {
                            File.SetAttributes(@"tools\default\" + toXML.ProgramGuid + @"\" + this.PictureBoxArray[index].Name + Path.GetExtension(imagePath), FileAttributes.Normal);
                            File.Delete(@"tools\default\" + toXML.ProgramGuid + @"\" + this.PictureBoxArray[index].Name + Path.GetExtension(imagePath));
                        }
                        if (File.Exists(imagePath))
                        {
                            if (toXML.ViewOnly)
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\\View\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, imagePath);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, imagePath);
                            }
                            if (!Directory.Exists(@"tools\default\" + toXML.ProgramGuid))
                            {
                                Directory.CreateDirectory(@"tools\default\" + toXML.ProgramGuid);
                            }
                            // For example, C:\pics\logo.png for PictureBox1 is copied to
                            // tools\default\{ProgramGuid}\PictureBox1.png.
                            File.Copy(imagePath, ((@"tools\default\" + toXML.ProgramGuid + @"\") + this.PictureBoxArray[index].Name) + Path.GetExtension(imagePath));
                        }
                        else if (toXML.ViewOnly)
                        {
                            // A missing image records ProgramGuid instead of a path.
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\\View\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, toXML.ProgramGuid);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, this.PictureBoxArray[index].Name, toXML.ProgramGuid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts back what MapAndBackupTheEntries recorded for one control, from this program's
        /// backup key. A finished tool's button whose FilePath is {Name}/r runs it.
        /// </summary>
        private void RestoreControlEntries(string ControlName)
        {
            SavetoXML toXML = new SavetoXML();
            toXML.Info(@"Controls.xml", "Form0");
            // Always reads the main key, whatever ViewOnly says, so only records written with
            // ViewOnly off are restored here.
            this.RestoreEntry(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + toXML.ProgramGuid, ControlName);
        }

        /// <summary>
        /// Puts back what a preview recorded under the View key, for every control found there.
        /// </summary>
        private void RestoreEntriesMade()
        {
            SavetoXML toXML = new SavetoXML();
            toXML.Info(@"Controls.xml", "Form0");
            // Opened read-only; a missing View key means there are no preview records, and nothing
            // is done.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\RegDevelop\Default\View\" + toXML.ProgramGuid);
            if (key == null) return;
            foreach (string valueName in key.GetValueNames())
            {
                // key.Name is the full path beginning with HKEY_CURRENT_USER, the form
                // Registry.GetValue needs inside RestoreEntry.
                this.RestoreEntry(key.Name, valueName);
            }
            key.Close();
        }

        /// <summary>
        /// Writes back one control's entry from the record under BackupKey, read as
        /// MapAndBackupTheEntries wrote it. ProgramGuid means nothing was there, so what Apply
        /// made is deleted. The key path means the key had no default value, so one set since is
        /// deleted. The fixed text for a value without data leaves the value alone. Any other data
        /// was the value itself and is written back. A .reg export of the key is then imported,
        /// and a picture's backed-up copy goes back over its FilePath.
        /// </summary>
        private void RestoreEntry(string BackupKey, string ControlName)
        {
            SavetoXML toXML = new SavetoXML();
            toXML.Info(@"Controls.xml", "Form0");
            // The guid is taken before the control lookup, since the next Info call reloads toXML
            // with that control's settings.
            string guid = toXML.ProgramGuid;
            // The same base path MapAndBackupTheEntries gives ExportRegistry and, with the image's
            // extension added, the picture copy.
            string backup = @"tools\default\" + guid + @"\" + ControlName;
            object record = Microsoft.Win32.Registry.GetValue(BackupKey, ControlName, null);
            toXML.Info(@"Controls.xml", ControlName);
            // No record, or a control name Controls.xml does not match, means there is nothing to
            // put back.
            if ((record == null) || (toXML.strID != ControlName)) return;
            try
            {
                // An image control restores only its file, overwriting the current one, and skips
                // every registry step; with no backed-up copy nothing is done.
                if ((toXML.FilePath != null) && (toXML.FilePath.Trim() != ""))
                {
                    if (File.Exists(backup + Path.GetExtension(toXML.FilePath.Trim())))
                    {
                        File.Copy(backup + Path.GetExtension(toXML.FilePath.Trim()), toXML.FilePath.Trim(), true);
                    }
                    return;
                }
                // Split at the first backslash: "HKEY_CURRENT_USER\Software\X" gives hive
                // "HKEY_CURRENT_USER" and subKey "Software\X". A path without a backslash throws
                // here, and the catch shows it.
                string hive = toXML.regKeyPath1.Substring(0, toXML.regKeyPath1.IndexOf(@"\"));
                string subKey = toXML.regKeyPath1.Substring(toXML.regKeyPath1.IndexOf(@"\") + 1);
                bool isDefault = toXML.valuename1.ToLower() == "(default)";
                if (record.ToString() == guid)
                {
                    // For a default-value control the key is deleted through DeleteSubKey, so a
                    // path ending in "command" removes its parent key tree.
                    if (isDefault)
                    {
                        if (this.SubKeyExist(toXML.regKeyPath1, false)) this.DeleteSubKey(toXML.regKeyPath1);
                    }
                    else if (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, toXML.valuename1, null) != null)
                    {
                        // Only a named value that exists now is deleted.
                        this.DeleteValueName(hive, subKey, toXML.valuename1);
                    }
                }
                else if (record.ToString() == toXML.regKeyPath1)
                {
                    // The key had no default value when backed up, so a default set since is
                    // removed by deleting the value with an empty name.
                    if (isDefault && (Microsoft.Win32.Registry.GetValue(toXML.regKeyPath1, null, null) != null))
                    {
                        this.DeleteValueName(hive, subKey, "");
                    }
                }
                else if (record.ToString() != "Value Name Exists But no Data")
                {
                    // Default values are always written as strings; named values use DWORD when
                    // cbType1 says so, and then the text must convert to a 32-bit number or
                    // SetValue throws and the catch shows it.
                    Microsoft.Win32.RegistryValueKind kind = Microsoft.Win32.RegistryValueKind.String;
                    if ((toXML.cbType1 == "DWORD") && !isDefault) kind = Microsoft.Win32.RegistryValueKind.DWord;
                    Microsoft.Win32.Registry.SetValue(toXML.regKeyPath1, isDefault ? "" : toXML.valuename1, record.ToString(), kind);
                }
                // The import follows the value step for every non-image control that has an export
                // file, so what the file holds has the last word over that step.
                if (File.Exists(backup))
                {
                    this.ImportRegistry(backup);
                }
            }
            catch (Exception exception)
            {
                // An error in any restore step is shown, and this control's restore stops there.
                MessageBox.Show(exception.Message);
            }
        }
    }
}
