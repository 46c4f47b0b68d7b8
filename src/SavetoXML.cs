/*
 * Stores and retrieves the designer's controls and form settings in an XML file, using the public
 * fields of SavetoXML as a single record that carries data in both directions. Info loads the file
 * and copies one element's children into the fields, while AddNewItem and EditValue do the
 * reverse: they build or overwrite an element from the fields and rewrite the whole file indented.
 * Each element type (CheckBox, Button, TextBox, Label, PictureBox, Form) is read and written by
 * child position. The child order written by AddNewItem and CreateTemplate must therefore stay
 * identical to the indexes used in Info and EditValue. Controls are found by tag name, which comes
 * from the ID with its digits removed, and then by comparing the ID with the element's first
 * child. Every method reloads the file from disk, so no document is kept between calls.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Security;
using System.Windows.Forms;

namespace TweakerIDE
{
    /// <summary>
    /// Only the public fields carry state between calls, and whichever call ran last decides their
    /// values. A given control type leaves the fields it does not use as an earlier call left them.
    /// Set every field a write needs before calling AddNewItem or EditValue.
    /// </summary>
    class SavetoXML
    {
        /// <summary>
        /// String side of the record. Only regKeyPath1 through datavalue2, deleteUncheckedValue and
        /// PictureBoxStyle start as empty strings; the rest start as null. The suffix 1 and 2
        /// fields map to the two key/type/value/data groups of a CheckBox element. TextBox and
        /// PictureBox use only the first group.
        /// </summary>
        public string strID,
        strName,
        regKeyPath1 = "",
        regKeyPath2 = "",
        cbType1 = "",
        cbType2 = "",
        valuename1 = "",
        valuename2 = "",
        datavalue1 = "",
        datavalue2 = "",
        deleteUncheckedValue = "",
        WindowStyle,
        TabCaption,
        Author,
        Copyright,
        ProgramIcon,
        ProgramLicense,
        ProgramName,
        ProgramVersion,
        ProgramGuid,
        WindowState,
        ProgramWindowState,
        PictureBoxStyle = "";

        /// <summary>
        /// Integer side of the record, parsed from and written back as decimal text. Info sets
        /// Count to the number of elements sharing the requested tag, even when no element matches
        /// the ID. TextBox and Label do not use Height, and only Form uses IDEHeight and IDEWidth.
        /// </summary>
        public int LocationX,
        LocationY,
        Height,
        Width,
        Count,
        IDEHeight,
        IDEWidth;

        /// <summary>
        /// Form flags. Info sets each one to true only when its element text is exactly "True",
        /// which is what bool.ToString writes. "true" or "1" in a hand-edited file therefore reads
        /// as false.
        /// </summary>
        public bool Build, ViewOnly, Accept;

        /// <summary>
        /// Path text kept for Button and PictureBox elements; no other type reads or writes it.
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Reads one element into the fields. ID must be a tag name plus digits: the digits are
        /// stripped to pick the tag, then the element whose first child equals the full ID is
        /// copied and the method returns. When nothing matches, every field except Count keeps its
        /// earlier value. Load, index and parse errors are not caught here and reach the caller.
        /// </summary>
        public void Info(string strXml, string ID)
        {
            XmlDocument xmldoc = new XmlDocument();
            // A null resolver keeps the load from fetching external entities or DTDs that the file
            // refers to.
            xmldoc.XmlResolver = null;
            xmldoc.Load(strXml);
            // Removes every digit wherever it sits: "CheckBox12" gives "CheckBox". An ID with no
            // digits, such as "Form", is used unchanged. An unknown prefix matches no branch
            // below, and only Count is updated.
            string ControlsText = Regex.Replace(ID, "[0-9]", "");
            XmlNodeList nodelist = xmldoc.GetElementsByTagName(ControlsText);
            // Set before the type check, so it holds the tag count even for an unmatched ID or an
            // unknown type. For "Button3" with three Button elements in the file, it is 3.
            Count = nodelist.Count;
            if (ControlsText == "CheckBox")
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    // For every control type written by AddNewItem, the first child is the ID
                    // element, so this compares the stored ID with the full requested ID. If IDs
                    // repeat, the first element that matches wins.
                    if (nodelist[i].FirstChild.InnerXml == ID)
                    {
                        // Child positions follow AddNewItem's CheckBox order: 0 ID, 1 Name, 2 to 5
                        // the first group, 6 DeleteUncheckValue, 7 to 10 the second group, and 11
                        // to 14 LocationX, LocationY, Height, Width.
                        strID = nodelist[i].FirstChild.InnerText;
                        strName = nodelist[i].ChildNodes[1].InnerText;
                        regKeyPath1 = nodelist[i].ChildNodes[2].InnerText;
                        cbType1 = nodelist[i].ChildNodes[3].InnerText;
                        valuename1 = nodelist[i].ChildNodes[4].InnerText;
                        datavalue1 = nodelist[i].ChildNodes[5].InnerText;
                        deleteUncheckedValue = nodelist[i].ChildNodes[6].InnerText;
                        regKeyPath2 = nodelist[i].ChildNodes[7].InnerText;
                        cbType2 = nodelist[i].ChildNodes[8].InnerText;
                        valuename2 = nodelist[i].ChildNodes[9].InnerText;
                        datavalue2 = nodelist[i].ChildNodes[10].InnerText;
                        // int.Parse throws FormatException for empty or non-numeric text. A bad
                        // hand-edited position stops the read after the string fields above have
                        // already been overwritten.
                        LocationX = int.Parse(nodelist[i].ChildNodes[11].InnerXml);
                        LocationY = int.Parse(nodelist[i].ChildNodes[12].InnerXml);
                        Height = int.Parse(nodelist[i].ChildNodes[13].InnerXml);
                        Width = int.Parse(nodelist[i].ChildNodes[14].InnerXml);
                        // Returning here stops at the first match, so a later element with the
                        // same ID is never read.
                        return;
                    }
                }

            }
            else if (ControlsText == "Button")
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist[i].FirstChild.InnerXml == ID)
                    {
                        // Button children: 0 ID, 1 Name, 2 FilePath, 3 to 6 LocationX, LocationY,
                        // Height, Width, and 7 WindowStyle.
                        strID = nodelist[i].FirstChild.InnerText;
                        strName = nodelist[i].ChildNodes[1].InnerText;
                        FilePath = nodelist[i].ChildNodes[2].InnerText;
                        LocationX = int.Parse(nodelist[i].ChildNodes[3].InnerXml);
                        LocationY = int.Parse(nodelist[i].ChildNodes[4].InnerXml);
                        Height = int.Parse(nodelist[i].ChildNodes[5].InnerXml);
                        Width = int.Parse(nodelist[i].ChildNodes[6].InnerXml);
                        WindowStyle = nodelist[i].ChildNodes[7].InnerText;
                        return;
                    }
                }
            }


            else if (ControlsText == "TextBox")
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist[i].FirstChild.InnerXml == ID)
                    {
                        // TextBox stores no Height, so the Height field keeps whatever an earlier
                        // call left; only Width is read, at index 7.
                        strID = nodelist[i].FirstChild.InnerText;
                        strName = nodelist[i].ChildNodes[1].InnerText;
                        regKeyPath1 = nodelist[i].ChildNodes[2].InnerText;
                        cbType1 = nodelist[i].ChildNodes[3].InnerText;
                        valuename1 = nodelist[i].ChildNodes[4].InnerText;
                        LocationX = int.Parse(nodelist[i].ChildNodes[5].InnerXml);
                        LocationY = int.Parse(nodelist[i].ChildNodes[6].InnerXml);
                        Width = int.Parse(nodelist[i].ChildNodes[7].InnerXml);
                        return;
                    }
                }
            }

            else if (ControlsText == "Label")
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist[i].FirstChild.InnerXml == ID)
                    {
                        // Label stores only ID, Name and a position, so Height and Width are left
                        // as they were.
                        strID = nodelist[i].FirstChild.InnerText;
                        strName = nodelist[i].ChildNodes[1].InnerText;
                        LocationX = int.Parse(nodelist[i].ChildNodes[2].InnerXml);
                        LocationY = int.Parse(nodelist[i].ChildNodes[3].InnerXml);
                        return;
                    }
                }
            }

            else if (ControlsText == "PictureBox")
            {
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist[i].FirstChild.InnerXml == ID)
                    {
                        // PictureBox has no Name child, so its indexes sit one lower than
                        // TextBox's: 1 to 3 the first group and 4 and 5 the position. Width comes
                        // at 6 before Height at 7, matching AddNewItem's order.
                        strID = nodelist[i].FirstChild.InnerText;
                        regKeyPath1 = nodelist[i].ChildNodes[1].InnerText;
                        cbType1 = nodelist[i].ChildNodes[2].InnerText;
                        valuename1 = nodelist[i].ChildNodes[3].InnerText;
                        LocationX = int.Parse(nodelist[i].ChildNodes[4].InnerXml);
                        LocationY = int.Parse(nodelist[i].ChildNodes[5].InnerXml);
                        Width = int.Parse(nodelist[i].ChildNodes[6].InnerXml);
                        Height = int.Parse(nodelist[i].ChildNodes[7].InnerXml);
                        // FilePath and PictureBoxStyle sit last, at 8 and 9.
                        FilePath = nodelist[i].ChildNodes[8].InnerText;
                        PictureBoxStyle = nodelist[i].ChildNodes[9].InnerText;
                        return;
                    }
                }
            }

            else if (ControlsText == "Form")
            {
                // Form is not matched by ID. The loop body ends in return, so only the first Form
                // element is read, whatever digits the ID had. With no Form element, the loop body
                // never runs and the fields stay as they were.
                for (int i = 0; i < nodelist.Count; i++)
                {
                    // The first Form child is Build, not an ID; its text becomes the Build flag.
                    if (nodelist[i].FirstChild.InnerXml == "True") Build = true;
                    else Build = false;
                    // Index 1 is the element named Name, read into strID. AddNewItem and
                    // CreateTemplate put the tab page name there.
                    strID = nodelist[i].ChildNodes[1].InnerText;
                    TabCaption = nodelist[i].ChildNodes[2].InnerText;
                    Height = int.Parse(nodelist[i].ChildNodes[3].InnerXml);
                    Width = int.Parse(nodelist[i].ChildNodes[4].InnerXml);
                    Author = nodelist[i].ChildNodes[5].InnerText;
                    Copyright = nodelist[i].ChildNodes[6].InnerText;
                    // Author and ProgramName are copied exactly as stored. Values written by
                    // CreateTemplate are EncDec.Encrypt results, and nothing here transforms them
                    // back.
                    ProgramIcon = nodelist[i].ChildNodes[7].InnerText;
                    ProgramLicense = nodelist[i].ChildNodes[8].InnerText;
                    ProgramName = nodelist[i].ChildNodes[9].InnerText;

                    // ViewOnly and Accept, at 10 and 11, use the same exact "True" test as Build.
                    if (nodelist[i].ChildNodes[10].InnerXml == "True")
                    {
                        ViewOnly = true;
                    }
                    else ViewOnly = false;

                    if (nodelist[i].ChildNodes[11].InnerXml == "True")
                    {
                        Accept = true;
                    }
                    else Accept = false;

                    // Indexes 12 and 13 are the elements named Version and Guid.
                    ProgramVersion = nodelist[i].ChildNodes[12].InnerText;
                    ProgramGuid = nodelist[i].ChildNodes[13].InnerText;
                    // IDEHeight and IDEWidth are parsed like the other sizes, so the template's
                    // "550" and "800" become 550 and 800.
                    IDEHeight = int.Parse(nodelist[i].ChildNodes[14].InnerXml);
                    IDEWidth = int.Parse(nodelist[i].ChildNodes[15].InnerXml);
                    // WindowState and ProgramWindowState stay as text; the template writes
                    // "Normal" for both.
                    WindowState = nodelist[i].ChildNodes[16].InnerText;
                    ProgramWindowState = nodelist[i].ChildNodes[17].InnerText;
                    return;
                }
            }
        }

        /// <summary>
        /// Counts elements with the exact tag name StrControl anywhere in the file, so pass "Label"
        /// rather than "Label1". Any failure, such as a missing file or malformed XML, shows the
        /// message and returns 0. A result of 0 therefore means either no such elements or an
        /// unreadable file.
        /// </summary>
        public int ControlsCount(string XMLPath, string StrControl)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(XMLPath);
                XmlNodeList nodelist = xmldoc.GetElementsByTagName(StrControl);
                return nodelist.Count;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Checks if one control exists.
        /// </summary>
        /// <param name="strXml">The XML file which includes the controls.</param>
        /// <param name="ID">The ID of a control that checks.</param>
        /// <returns>Control existence.</returns>
        public bool Exists(string strXml, string ID)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(strXml);
            // Uses the same digit-stripping lookup as Info and Delete, so a true result means they
            // can find the same element. Load and lookup errors are not caught here.
            string ControlsText = Regex.Replace(ID, "[0-9]", "");
            XmlNodeList nodelist = xmldoc.GetElementsByTagName(ControlsText);
            // Returns on the first match. An ID whose stripped tag has no elements, or whose
            // elements all hold other IDs, falls through to false.
            for (int i = 0; i < nodelist.Count; i++)
            {
                if (nodelist[i].FirstChild.InnerXml == ID)
                {
                    return true;
                }
            }
            return false; //doesn't exist
        }

        /// <summary>
        /// Adds item to XML.
        /// </summary>
        /// <param name="strXml">The XML file which includes the controls.</param>
        /// <param name="StrControls">The control type.</param>
        public void AddNewItem(string strXml, string StrControls)
        {
            // Each branch loads the file, builds one new element from the fields, appends it as
            // the root's last child and rewrites the whole file. No ID check is made, so adding an
            // existing ID creates a second element. Info, Delete and EditValue never reach that
            // element because they stop at the first match. A StrControls value outside the six
            // handled here leaves the file untouched.
            if (StrControls == "CheckBox")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // The order in which children are created below does not matter; the AppendChild
                // order decides the positions that Info and EditValue index into.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "CheckBox", "");

                // The CheckBox element gets 15 children, each created in the default namespace and
                // filled from the field with the same role.
                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "ID", "");
                // InnerText escapes markup characters, so an ID or name containing < or & is
                // stored as text rather than parsed as XML.
                nodeID.InnerText = strID;

                XmlNode nodeName = xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
                nodeName.InnerText = strName;

                XmlNode noderegKeyPath1 = xmldoc.CreateNode(XmlNodeType.Element, "RegKeyPath1", "");
                noderegKeyPath1.InnerText = regKeyPath1;

                XmlNode noderegcbType1 = xmldoc.CreateNode(XmlNodeType.Element, "CbType1", "");
                noderegcbType1.InnerText = cbType1;

                XmlNode nodevaluename1 = xmldoc.CreateNode(XmlNodeType.Element, "ValueName1", "");
                nodevaluename1.InnerText = valuename1;

                XmlNode nodedatavalue1 = xmldoc.CreateNode(XmlNodeType.Element, "DataValue1", "");
                nodedatavalue1.InnerText = datavalue1;

                XmlNode nodedeleteUncheckedValue = xmldoc.CreateNode(XmlNodeType.Element, "DeleteUncheckValue", "");
                nodedeleteUncheckedValue.InnerText = deleteUncheckedValue;

                XmlNode noderegKeyPath2 = xmldoc.CreateNode(XmlNodeType.Element, "RegKeyPath2", "");
                noderegKeyPath2.InnerText = regKeyPath2;

                XmlNode noderegcbType2 = xmldoc.CreateNode(XmlNodeType.Element, "CbType2", "");
                noderegcbType2.InnerText = cbType2;

                XmlNode nodevaluename2 = xmldoc.CreateNode(XmlNodeType.Element, "ValueName2", "");
                nodevaluename2.InnerText = valuename2;

                XmlNode nodedatavalue2 = xmldoc.CreateNode(XmlNodeType.Element, "DataValue2", "");
                nodedatavalue2.InnerText = datavalue2;

                XmlNode nodeLocationX = xmldoc.CreateNode(XmlNodeType.Element, "LocationX", "");
                // Integers go out as ToString text, which Info reads back with int.Parse; a
                // negative LocationX writes a leading minus that parses again.
                nodeLocationX.InnerText = LocationX.ToString();

                XmlNode nodeLocationY = xmldoc.CreateNode(XmlNodeType.Element, "LocationY", "");
                nodeLocationY.InnerText = LocationY.ToString();

                XmlNode nodeHeight = xmldoc.CreateNode(XmlNodeType.Element, "Height", "");
                nodeHeight.InnerText = Height.ToString();

                XmlNode nodeWidth = xmldoc.CreateNode(XmlNodeType.Element, "Width", "");
                nodeWidth.InnerText = Width.ToString();

                // This order fixes the CheckBox layout: ID 0, Name 1, first group 2 to 5,
                // DeleteUncheckValue 6, second group 7 to 10, position and size 11 to 14. Changing
                // it means changing every matching index in Info and EditValue.
                node.AppendChild(nodeID);
                node.AppendChild(nodeName);
                node.AppendChild(noderegKeyPath1);
                node.AppendChild(noderegcbType1);
                node.AppendChild(nodevaluename1);
                node.AppendChild(nodedatavalue1);
                node.AppendChild(nodedeleteUncheckedValue);
                node.AppendChild(noderegKeyPath2);
                node.AppendChild(noderegcbType2);
                node.AppendChild(nodevaluename2);
                node.AppendChild(nodedatavalue2);
                node.AppendChild(nodeLocationX);
                node.AppendChild(nodeLocationY);
                node.AppendChild(nodeHeight);
                node.AppendChild(nodeWidth);

                // The element goes directly under the root, which Delete relies on because it
                // removes through the root's RemoveChild.
                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                // Creating the writer truncates the file, so it must open only after Load has read
                // the file into memory. Closing the writer finishes the indented output.
                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }
            else if (StrControls == "Build")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // The "Build" argument produces a Form element, the tag that Info and EditValue's
                // "Build" branch look up. Appending one when a Form already exists adds a second
                // Form that neither method touches, since both use only the first.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "Form", "");

                XmlNode nodeBuild = xmldoc.CreateNode(XmlNodeType.Element, "Build", "");
                // bool.ToString writes "True" or "False", the exact strings Info compares against.
                nodeBuild.InnerText = Build.ToString();

                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
                // strID is stored in an element named Name at index 1; a Form element has no ID
                // child.
                nodeID.InnerText = strID;

                XmlNode nodeTabCaption = xmldoc.CreateNode(XmlNodeType.Element, "TabCaption", "");
                nodeTabCaption.InnerText = TabCaption;

                XmlNode nodeHeight = xmldoc.CreateNode(XmlNodeType.Element, "Height", "");
                nodeHeight.InnerText = Height.ToString();

                XmlNode nodeWidth = xmldoc.CreateNode(XmlNodeType.Element, "Width", "");
                nodeWidth.InnerText = Width.ToString();

                XmlNode nodeAuthor = xmldoc.CreateNode(XmlNodeType.Element, "Author", "");
                nodeAuthor.InnerText = Author;

                XmlNode nodeCopyright = xmldoc.CreateNode(XmlNodeType.Element, "Copyright", "");
                nodeCopyright.InnerText = Copyright;

                XmlNode nodeProgramIcon = xmldoc.CreateNode(XmlNodeType.Element, "ProgramIcon", "");
                nodeProgramIcon.InnerText = ProgramIcon;

                XmlNode nodeProgramLicense = xmldoc.CreateNode(XmlNodeType.Element, "ProgramLicense", "");
                nodeProgramLicense.InnerText = ProgramLicense;

                XmlNode nodeProgramName = xmldoc.CreateNode(XmlNodeType.Element, "ProgramName", "");
                nodeProgramName.InnerText = ProgramName;

                XmlNode nodeViewOnly = xmldoc.CreateNode(XmlNodeType.Element, "ViewOnly", "");
                nodeViewOnly.InnerText = ViewOnly.ToString();

                XmlNode nodeAccept = xmldoc.CreateNode(XmlNodeType.Element, "Accept", "");
                nodeAccept.InnerText = Accept.ToString();

                // The element names Version and Guid differ from the fields ProgramVersion and
                // ProgramGuid. This is harmless because Info and EditValue go by position (12 and
                // 13), not by name.
                XmlNode nodeProgramVersion = xmldoc.CreateNode(XmlNodeType.Element, "Version", "");
                nodeProgramVersion.InnerText = ProgramVersion;

                XmlNode nodeProgramGuid = xmldoc.CreateNode(XmlNodeType.Element, "Guid", "");
                nodeProgramGuid.InnerText = ProgramGuid;

                XmlNode nodeIDEHeight = xmldoc.CreateNode(XmlNodeType.Element, "IDEHeight", "");
                nodeIDEHeight.InnerText = IDEHeight.ToString();

                XmlNode nodeIDEWidth = xmldoc.CreateNode(XmlNodeType.Element, "IDEWidth", "");
                nodeIDEWidth.InnerText = IDEWidth.ToString();

                XmlNode nodeIDEWindowState = xmldoc.CreateNode(XmlNodeType.Element, "WindowState", "");
                nodeIDEWindowState.InnerText = WindowState;

                XmlNode nodeProgramWindowState = xmldoc.CreateNode(XmlNodeType.Element, "ProgramWindowState", "");
                nodeProgramWindowState.InnerText = ProgramWindowState;

                // Form layout: Build 0, Name 1, TabCaption 2, Height 3, Width 4, Author through
                // ProgramName 5 to 9, ViewOnly 10, Accept 11, Version 12, Guid 13, IDEHeight 14,
                // IDEWidth 15, WindowState 16, ProgramWindowState 17. CreateTemplate writes the
                // same order.
                node.AppendChild(nodeBuild);
                node.AppendChild(nodeID);
                node.AppendChild(nodeTabCaption);
                node.AppendChild(nodeHeight);
                node.AppendChild(nodeWidth);
                node.AppendChild(nodeAuthor);
                node.AppendChild(nodeCopyright);
                node.AppendChild(nodeProgramIcon);
                node.AppendChild(nodeProgramLicense);
                node.AppendChild(nodeProgramName);
                node.AppendChild(nodeViewOnly);
                node.AppendChild(nodeAccept);
                node.AppendChild(nodeProgramVersion);
                node.AppendChild(nodeProgramGuid);
                node.AppendChild(nodeIDEHeight);
                node.AppendChild(nodeIDEWidth);
                node.AppendChild(nodeIDEWindowState);
                node.AppendChild(nodeProgramWindowState);

                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }
            else if (StrControls == "Button")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // The Button element is built from strID, strName, FilePath, the position, the
                // size and WindowStyle.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "Button", "");

                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "ID", "");
                nodeID.InnerText = strID;

                XmlNode nodeName = xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
                nodeName.InnerText = strName;

                XmlNode nodeFilePath = xmldoc.CreateNode(XmlNodeType.Element, "FilePath", "");
                nodeFilePath.InnerText = FilePath;

                XmlNode nodeLocationX = xmldoc.CreateNode(XmlNodeType.Element, "LocationX", "");
                nodeLocationX.InnerText = LocationX.ToString();

                XmlNode nodeLocationY = xmldoc.CreateNode(XmlNodeType.Element, "LocationY", "");
                nodeLocationY.InnerText = LocationY.ToString();

                XmlNode nodeHeight = xmldoc.CreateNode(XmlNodeType.Element, "Height", "");
                nodeHeight.InnerText = Height.ToString();

                XmlNode nodeWidth = xmldoc.CreateNode(XmlNodeType.Element, "Width", "");
                nodeWidth.InnerText = Width.ToString();

                XmlNode nodeWindowStyle = xmldoc.CreateNode(XmlNodeType.Element, "WindowStyle", "");
                nodeWindowStyle.InnerText = WindowStyle;

                // Button layout: ID 0, Name 1, FilePath 2, LocationX through Width 3 to 6,
                // WindowStyle 7.
                node.AppendChild(nodeID);
                node.AppendChild(nodeName);
                node.AppendChild(nodeFilePath);
                node.AppendChild(nodeLocationX);
                node.AppendChild(nodeLocationY);
                node.AppendChild(nodeHeight);
                node.AppendChild(nodeWidth);
                node.AppendChild(nodeWindowStyle);

                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }
            else if (StrControls == "TextBox")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // TextBox has no Height child; Width is the only size it stores.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "TextBox", "");

                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "ID", "");
                nodeID.InnerText = strID;

                XmlNode nodeName = xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
                nodeName.InnerText = strName;

                XmlNode noderegKeyPath1 = xmldoc.CreateNode(XmlNodeType.Element, "RegKeyPath1", "");
                noderegKeyPath1.InnerText = regKeyPath1;

                XmlNode noderegcbType1 = xmldoc.CreateNode(XmlNodeType.Element, "CbType1", "");
                noderegcbType1.InnerText = cbType1;

                XmlNode nodevaluename1 = xmldoc.CreateNode(XmlNodeType.Element, "ValueName1", "");
                nodevaluename1.InnerText = valuename1;

                XmlNode nodeLocationX = xmldoc.CreateNode(XmlNodeType.Element, "LocationX", "");
                nodeLocationX.InnerText = LocationX.ToString();

                XmlNode nodeLocationY = xmldoc.CreateNode(XmlNodeType.Element, "LocationY", "");
                nodeLocationY.InnerText = LocationY.ToString();

                XmlNode nodeWidth = xmldoc.CreateNode(XmlNodeType.Element, "Width", "");
                nodeWidth.InnerText = Width.ToString();

                // TextBox layout: ID 0, Name 1, first group 2 to 4, LocationX 5, LocationY 6,
                // Width 7.
                node.AppendChild(nodeID);
                node.AppendChild(nodeName);
                node.AppendChild(noderegKeyPath1);
                node.AppendChild(noderegcbType1);
                node.AppendChild(nodevaluename1);
                node.AppendChild(nodeLocationX);
                node.AppendChild(nodeLocationY);
                node.AppendChild(nodeWidth);

                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }
            else if (StrControls == "Label")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // Label stores only ID, Name and position, four children in all.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "Label", "");

                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "ID", "");
                nodeID.InnerText = strID;

                XmlNode nodeName = xmldoc.CreateNode(XmlNodeType.Element, "Name", "");
                nodeName.InnerText = strName;

                XmlNode nodeLocationX = xmldoc.CreateNode(XmlNodeType.Element, "LocationX", "");
                nodeLocationX.InnerText = LocationX.ToString();

                XmlNode nodeLocationY = xmldoc.CreateNode(XmlNodeType.Element, "LocationY", "");
                nodeLocationY.InnerText = LocationY.ToString();

                node.AppendChild(nodeID);
                node.AppendChild(nodeName);
                node.AppendChild(nodeLocationX);
                node.AppendChild(nodeLocationY);

                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }

            else if (StrControls == "PictureBox")
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(strXml);
                // PictureBox has no Name child and uses only the first group of the key/type/value
                // fields.
                XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "PictureBox", "");

                XmlNode nodeID = xmldoc.CreateNode(XmlNodeType.Element, "ID", "");
                nodeID.InnerText = strID;

                XmlNode noderegKeyPath1 = xmldoc.CreateNode(XmlNodeType.Element, "RegKeyPath1", "");
                noderegKeyPath1.InnerText = regKeyPath1;

                XmlNode noderegcbType1 = xmldoc.CreateNode(XmlNodeType.Element, "CbType1", "");
                noderegcbType1.InnerText = cbType1;

                XmlNode nodevaluename1 = xmldoc.CreateNode(XmlNodeType.Element, "ValueName1", "");
                nodevaluename1.InnerText = valuename1;

                XmlNode nodeLocationX = xmldoc.CreateNode(XmlNodeType.Element, "LocationX", "");
                nodeLocationX.InnerText = LocationX.ToString();

                XmlNode nodeLocationY = xmldoc.CreateNode(XmlNodeType.Element, "LocationY", "");
                nodeLocationY.InnerText = LocationY.ToString();

                XmlNode nodeWidth = xmldoc.CreateNode(XmlNodeType.Element, "Width", "");
                nodeWidth.InnerText = Width.ToString();

                XmlNode nodeHeight = xmldoc.CreateNode(XmlNodeType.Element, "Height", "");
                nodeHeight.InnerText = Height.ToString();

                XmlNode nodeFilePath = xmldoc.CreateNode(XmlNodeType.Element, "FilePath", "");
                nodeFilePath.InnerText = FilePath;

                XmlNode nodePictureBoxStyle = xmldoc.CreateNode(XmlNodeType.Element, "PictureBoxStyle", "");
                nodePictureBoxStyle.InnerText = PictureBoxStyle;

                // PictureBox layout: ID 0, first group 1 to 3, LocationX 4, LocationY 5, Width 6,
                // Height 7, FilePath 8, PictureBoxStyle 9. Width comes before Height here, the
                // reverse of CheckBox and Button.
                node.AppendChild(nodeID);
                node.AppendChild(noderegKeyPath1);
                node.AppendChild(noderegcbType1);
                node.AppendChild(nodevaluename1);
                node.AppendChild(nodeLocationX);
                node.AppendChild(nodeLocationY);
                node.AppendChild(nodeWidth);
                node.AppendChild(nodeHeight);
                node.AppendChild(nodeFilePath);
                node.AppendChild(nodePictureBoxStyle);

                XmlElement root = xmldoc.DocumentElement;
                root.AppendChild(node);

                XmlTextWriter writer = new XmlTextWriter(strXml, null);
                writer.Formatting = Formatting.Indented;
                xmldoc.Save(writer);
                writer.Close();
            }
        }

        /// <summary>
        /// Create a smallest Controls.xml template if it doesn't exist.
        /// </summary>

        public void CreateTemplate()
        {
            // Writes a new Controls.xml holding a root Controls element with one Form child and no
            // controls. The relative path resolves against the current working directory, and
            // XmlWriter.Create replaces any file already there. Errors are shown in a message box
            // and not rethrown, so the caller gets no signal of whether the file was written.
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.NewLineOnAttributes = true;
                XmlWriter writer = XmlWriter.Create("Controls.xml", settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("Controls");

                //Form
                writer.WriteStartElement("Form");
                // The Form children are written in the order Info's Form branch indexes, from
                // Build at 0 to ProgramWindowState at 17. Adding or moving one here shifts every
                // later index.
                writer.WriteElementString("Build", "False");
                writer.WriteElementString("Name", "tabPage1");
                writer.WriteElementString("TabCaption", "Form Designer");
                // The default form size is 260 by 350 and, further down, the IDE size is 550 by
                // 800, all as decimal text that int.Parse reads back.
                writer.WriteElementString("Height", "260");
                writer.WriteElementString("Width", "350");

                String guid;
                // Guid.ToString with no format gives 36 characters of hex digits and hyphens, so
                // with the braces the stored value is 38 characters.
                guid = "{" + System.Guid.NewGuid().ToString() + "}";

                // Author and ProgramName are stored as EncDec.Encrypt output. Each call gets the
                // same guid string that is written to the Guid element below.
                writer.WriteElementString("Author", EncDec.Encrypt("Invalid", guid));
                writer.WriteElementString("Copyright", "");
                writer.WriteElementString("ProgramIcon", "");
                writer.WriteElementString("ProgramLicense", "");
                writer.WriteElementString("ProgramName", EncDec.Encrypt("MyProgram", guid));
                writer.WriteElementString("ViewOnly", "False");
                writer.WriteElementString("Accept", "False");
                // Version lands at index 12, which Info reads into ProgramVersion.
                writer.WriteElementString("Version", "1.0");
                writer.WriteElementString("Guid", guid);
                writer.WriteElementString("IDEHeight", "550");
                writer.WriteElementString("IDEWidth", "800");
                writer.WriteElementString("WindowState", "Normal");
                writer.WriteElementString("ProgramWindowState", "Normal");
                // Closes Form; the next WriteEndElement closes the root Controls element.
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flush and Close push the buffered output to disk and release the file.
                writer.Flush();
                writer.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes one control.
        /// </summary>
        /// <param name="strXml">The XML file which includes the controls.</param>
        /// <param name="ID">The ID of a control.</param>
        public void Delete(string strXml, string ID)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(strXml);
            // Same lookup as Info: "TextBox2" selects TextBox elements, then the first one whose
            // first child equals "TextBox2".
            string ControlsText = Regex.Replace(ID, "[0-9]", "");
            XmlNodeList nodelist = xmldoc.GetElementsByTagName(ControlsText);
            // With no match, the loop ends without saving, so deleting an unknown ID leaves the
            // file as it was and raises nothing.
            for (int i = 0; i < nodelist.Count; i++)
            {
                if (nodelist[i].FirstChild.InnerXml == ID)
                {
                    XmlElement root = xmldoc.DocumentElement;
                    // RemoveChild on the root works because AddNewItem appends controls directly
                    // under it. An element nested deeper would make RemoveChild throw
                    // ArgumentException.
                    root.RemoveChild(nodelist[i]);

                    XmlTextWriter writer = new XmlTextWriter(strXml, null);
                    writer.Formatting = Formatting.Indented;
                    xmldoc.Save(writer);
                    writer.Close();
                    // The node list tracks the document, so its indexes shift after the removal.
                    // Breaking right away keeps the loop from reading past the change and limits
                    // each call to one element.
                    break;
                }
            }
        }

        /// <summary>
        /// Updates one Control that already exists.
        /// </summary>
        /// <param name="strXml">The XML file which includes the controls.</param>
        /// <param name="StrControls">The control type.</param>
        public void EditValue(string strXml, string StrControls)
        {
            // Updates the element whose first child equals strID, so this method cannot change an
            // ID; the ID write in each branch puts back the same value. Every branch reloads the
            // file, edits in place and rewrites the file only on a match. Any exception is shown
            // in a message box and swallowed, whether from loading, a missing child index or
            // saving.
            try
            {
                if (StrControls == "CheckBox")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("CheckBox");
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        // StrControls already names the tag, so the CheckBox ID is matched against
                        // strID directly, with no digit stripping.
                        if (nodeList[i].FirstChild.InnerXml == strID)
                        {
                            // Text is assigned through InnerText, which escapes markup characters
                            // the same way AddNewItem stores them, and Info reads them back.
                            nodeList[i].FirstChild.InnerText = strID;
                            // Name, positions and sizes are always written. The string fields
                            // below are skipped when null, which keeps the stored text, while an
                            // empty string clears it.
                            nodeList[i].ChildNodes[1].InnerText = strName;
                            if (regKeyPath1 != null) { nodeList[i].ChildNodes[2].InnerText = regKeyPath1; }
                            if (cbType1 != null){ nodeList[i].ChildNodes[3].InnerText = cbType1; }
                            if (valuename1 != null){ nodeList[i].ChildNodes[4].InnerText = valuename1; }
                            if (datavalue1 != null){ nodeList[i].ChildNodes[5].InnerText = datavalue1; }
                            if (deleteUncheckedValue != null)
                            {
                                nodeList[i].ChildNodes[6].InnerText = deleteUncheckedValue;
                                // The second group at 7 to 10 is updated only when
                                // deleteUncheckedValue is exactly "False". Any other value,
                                // including "false", leaves those four children as they were.
                                if (deleteUncheckedValue == "False")
                                {
                                    if (regKeyPath2 != null){ nodeList[i].ChildNodes[7].InnerText = regKeyPath2;}
                                    if (cbType2 != null){ nodeList[i].ChildNodes[8].InnerText = cbType2;}
                                    if (valuename2 != null){ nodeList[i].ChildNodes[9].InnerText = valuename2;}
                                    if (datavalue2 != null){ nodeList[i].ChildNodes[10].InnerText = datavalue2; }
                                }
                            }
                            // Integers are written through InnerXml. Digits and a minus sign
                            // contain no markup, so this stores the same text that InnerText
                            // would.
                            nodeList[i].ChildNodes[11].InnerXml = LocationX.ToString();
                            nodeList[i].ChildNodes[12].InnerXml = LocationY.ToString();
                            nodeList[i].ChildNodes[13].InnerXml = Height.ToString();
                            nodeList[i].ChildNodes[14].InnerXml = Width.ToString();

                            XmlTextWriter writer = new XmlTextWriter(strXml, null);
                            writer.Formatting = Formatting.Indented;
                            xmldoc.Save(writer);
                            writer.Close();
                            break;
                        }
                    }
                }
                else if (StrControls == "Build")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    // nodeList[0] throws when the file has no Form element, and the catch below
                    // then shows the error. Only the first Form is ever updated.
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("Form");
                        // Build, both size pairs, ViewOnly and Accept are value types and are
                        // always written; the string settings are skipped when null.
                        nodeList[0].FirstChild.InnerXml = Build.ToString();
                        if (strID != null){ nodeList[0].ChildNodes[1].InnerText = strID;}
                        if (TabCaption != null) { nodeList[0].ChildNodes[2].InnerText = TabCaption; }
                        nodeList[0].ChildNodes[3].InnerXml = Height.ToString();
                        nodeList[0].ChildNodes[4].InnerXml = Width.ToString();
                        if (Author != null){ nodeList[0].ChildNodes[5].InnerText = Author; }
                        if (Copyright != null) { nodeList[0].ChildNodes[6].InnerText = Copyright; }
                        if (ProgramIcon != null) { nodeList[0].ChildNodes[7].InnerText = ProgramIcon; }
                        if (ProgramLicense != null) { nodeList[0].ChildNodes[8].InnerText = ProgramLicense; }
                        if (ProgramName != null) { nodeList[0].ChildNodes[9].InnerText = ProgramName; }
                        nodeList[0].ChildNodes[10].InnerXml = ViewOnly.ToString();
                        nodeList[0].ChildNodes[11].InnerXml = Accept.ToString();
                        if (ProgramVersion != null) { nodeList[0].ChildNodes[12].InnerText = ProgramVersion; }
                        if (ProgramGuid != null) { nodeList[0].ChildNodes[13].InnerText = ProgramGuid; }
                        nodeList[0].ChildNodes[14].InnerXml = IDEHeight.ToString();
                        nodeList[0].ChildNodes[15].InnerXml = IDEWidth.ToString();
                        if (WindowState != null) { nodeList[0].ChildNodes[16].InnerText = WindowState; }
                        if (ProgramWindowState != null) { nodeList[0].ChildNodes[17].InnerText = ProgramWindowState; }
                        // The file is saved once after all children are set, unlike the control
                        // branches, which save inside the loop on a match.
                        XmlTextWriter writer = new XmlTextWriter(strXml, null);
                        writer.Formatting = Formatting.Indented;
                        xmldoc.Save(writer);
                        writer.Close();
                }
                else if (StrControls == "Button")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("Button");
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        // In the Button update, FilePath is skipped when null, but WindowStyle at
                        // 7 is always written from the field.
                        if (nodeList[i].FirstChild.InnerXml == strID)
                        {
                            nodeList[i].FirstChild.InnerText = strID;
                            nodeList[i].ChildNodes[1].InnerText = strName;
                            if (FilePath != null){ nodeList[i].ChildNodes[2].InnerText = FilePath; }
                            nodeList[i].ChildNodes[3].InnerXml = LocationX.ToString();
                            nodeList[i].ChildNodes[4].InnerXml = LocationY.ToString();
                            nodeList[i].ChildNodes[5].InnerXml = Height.ToString();
                            nodeList[i].ChildNodes[6].InnerXml = Width.ToString();
                            nodeList[i].ChildNodes[7].InnerText = WindowStyle;

                            XmlTextWriter writer = new XmlTextWriter(strXml, null);
                            writer.Formatting = Formatting.Indented;
                            xmldoc.Save(writer);
                            writer.Close();
                            break;
                        }
                    }
                }

                else if (StrControls == "TextBox")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("TextBox");

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        if (nodeList[i].FirstChild.InnerXml == strID)
                        {
                            // Only children 0 to 7 are touched. TextBox has no Height, so the
                            // Height field is ignored here.
                            nodeList[i].FirstChild.InnerText = strID;
                            nodeList[i].ChildNodes[1].InnerText = strName;
                            if (regKeyPath1 != null) { nodeList[i].ChildNodes[2].InnerText = regKeyPath1; }
                            if (cbType1 != null){ nodeList[i].ChildNodes[3].InnerText = cbType1; }
                            if (valuename1 != null){ nodeList[i].ChildNodes[4].InnerText = valuename1; }
                            nodeList[i].ChildNodes[5].InnerXml = LocationX.ToString();
                            nodeList[i].ChildNodes[6].InnerXml = LocationY.ToString();
                            nodeList[i].ChildNodes[7].InnerXml = Width.ToString();
                            XmlTextWriter writer = new XmlTextWriter(strXml, null);
                            writer.Formatting = Formatting.Indented;
                            xmldoc.Save(writer);
                            writer.Close();
                            break;
                        }
                    }
                }
                else if (StrControls == "Label")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("Label");
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        if (nodeList[i].FirstChild.InnerXml == strID)
                        {
                            // The Label update writes only ID, Name and position.
                            nodeList[i].FirstChild.InnerText = strID;
                            nodeList[i].ChildNodes[1].InnerText = strName;
                            nodeList[i].ChildNodes[2].InnerXml = LocationX.ToString();
                            nodeList[i].ChildNodes[3].InnerXml = LocationY.ToString();
                            XmlTextWriter writer = new XmlTextWriter(strXml, null);
                            writer.Formatting = Formatting.Indented;
                            xmldoc.Save(writer);
                            writer.Close();
                            break;
                        }
                    }
                }
                else if (StrControls == "PictureBox")
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(strXml);
                    XmlNodeList nodeList = xmldoc.GetElementsByTagName("PictureBox");

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        if (nodeList[i].FirstChild.InnerXml == strID)
                        {
                            // PictureBox has no Name child, so strName plays no part in this
                            // update.
                            nodeList[i].FirstChild.InnerText = strID;
                            if (regKeyPath1 != null){ nodeList[i].ChildNodes[1].InnerText = regKeyPath1; }
                            if (cbType1 != null){ nodeList[i].ChildNodes[2].InnerText = cbType1; }
                            if (valuename1 != null){ nodeList[i].ChildNodes[3].InnerText = valuename1; }
                            nodeList[i].ChildNodes[4].InnerXml = LocationX.ToString();
                            nodeList[i].ChildNodes[5].InnerXml = LocationY.ToString();
                            nodeList[i].ChildNodes[6].InnerXml = Width.ToString();
                            nodeList[i].ChildNodes[7].InnerXml = Height.ToString();
                            // Unlike the other null checks, a null FilePath clears the stored path
                            // to an empty string instead of keeping it.
                            if (FilePath != null)
                            {
                                nodeList[i].ChildNodes[8].InnerText = FilePath;
                            }
                            else { nodeList[i].ChildNodes[8].InnerText = "";}
                            // PictureBoxStyle is always written; on a new instance it starts as an
                            // empty string.
                            nodeList[i].ChildNodes[9].InnerText = PictureBoxStyle;
                            XmlTextWriter writer = new XmlTextWriter(strXml, null);
                            writer.Formatting = Formatting.Indented;
                            xmldoc.Save(writer);
                            writer.Close();
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only the message text is shown. Because the exception is not rethrown, the
                // caller continues as if the update had run.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
