// Stand-in for Windows' regedit.exe, for running TweakerIDE under Mono, where Mono's own
// registry is the registry. It does only the two things TweakerIDE asks of regedit:
//   regedit.exe /e "file" "key"   writes the key, with its string and DWORD values (the default
//                                 value among them) and all its subkeys, to file as .reg text;
//   regedit.exe /s "file"         reads such a file back into the registry.
// Built into the program's folder, where Mono runs it from the current directory.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

static class Regedit
{
    static int Main(string[] args)
    {
        if (args.Length == 3 && args[0].ToLower() == "/e")
        {
            RegistryKey key = Open(args[2], false);
            if (key == null)
            {
                Console.Error.WriteLine("regedit: cannot open " + args[2]);
                return 1;
            }
            StringBuilder text = new StringBuilder("Windows Registry Editor Version 5.00\r\n\r\n");
            Export(key, args[2].TrimEnd('\\'), text);
            File.WriteAllText(args[1], text.ToString(), Encoding.Unicode);
            return 0;
        }
        if (args.Length == 2 && args[0].ToLower() == "/s")
        {
            Import(args[1]);
            return 0;
        }
        Console.Error.WriteLine("usage: regedit.exe /e \"file\" \"key\" | regedit.exe /s \"file\"");
        return 1;
    }

    // Opens (or, when create is set, creates) a key given by its full path, e.g.
    // HKEY_CURRENT_USER\Software\X.
    static RegistryKey Open(string path, bool create)
    {
        int slash = path.IndexOf('\\');
        string root = slash < 0 ? path : path.Substring(0, slash);
        string sub = slash < 0 ? "" : path.Substring(slash + 1).Trim('\\');
        RegistryKey hive;
        switch (root.ToUpper())
        {
            case "HKEY_CURRENT_USER": hive = Registry.CurrentUser; break;
            case "HKEY_LOCAL_MACHINE": hive = Registry.LocalMachine; break;
            case "HKEY_CLASSES_ROOT": hive = Registry.ClassesRoot; break;
            case "HKEY_USERS": hive = Registry.Users; break;
            case "HKEY_CURRENT_CONFIG": hive = Registry.CurrentConfig; break;
            default: return null;
        }
        if (sub == "") return hive;
        return create ? hive.CreateSubKey(sub) : hive.OpenSubKey(sub);
    }

    static void Export(RegistryKey key, string path, StringBuilder text)
    {
        text.Append("[" + path + "]\r\n");
        foreach (string name in key.GetValueNames())
        {
            RegistryValueKind kind = key.GetValueKind(name);
            string line = name == "" ? "@=" : Quote(name) + "=";
            if (kind == RegistryValueKind.DWord)
            {
                text.Append(line + "dword:" + ((int)key.GetValue(name)).ToString("x8") + "\r\n");
            }
            else if (kind == RegistryValueKind.String)
            {
                text.Append(line + Quote(key.GetValue(name).ToString()) + "\r\n");
            }
        }
        text.Append("\r\n");
        foreach (string name in key.GetSubKeyNames())
        {
            using (RegistryKey subKey = key.OpenSubKey(name))
            {
                Export(subKey, path + "\\" + name, text);
            }
        }
    }

    static string Quote(string s)
    {
        return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }

    // Reads a quoted string starting at text[start] == '"'; end is the index after the closing
    // quote.
    static string Unquote(string text, int start, out int end)
    {
        StringBuilder s = new StringBuilder();
        int i = start + 1;
        while (i < text.Length && text[i] != '"')
        {
            if (text[i] == '\\' && i + 1 < text.Length) i++;
            s.Append(text[i]);
            i++;
        }
        end = i + 1;
        return s.ToString();
    }

    static void Import(string file)
    {
        RegistryKey key = null;
        foreach (string raw in File.ReadAllLines(file))
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                if (key != null) key.Close();
                key = Open(line.Substring(1, line.Length - 2), true);
                continue;
            }
            if (key == null || (!line.StartsWith("@=") && !line.StartsWith("\""))) continue;
            string name = "";
            int end = 1;
            if (line[0] == '"') name = Unquote(line, 0, out end);
            string data = line.Substring(end + 1);
            if (data.StartsWith("\""))
            {
                key.SetValue(name, Unquote(data, 0, out end), RegistryValueKind.String);
            }
            else if (data.StartsWith("dword:"))
            {
                key.SetValue(name, int.Parse(data.Substring(6), NumberStyles.HexNumber), RegistryValueKind.DWord);
            }
        }
        if (key != null) key.Close();
    }
}
