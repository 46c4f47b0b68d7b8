' Asks Windows' System Restore for a restore point before the registry is changed.
Set SystemRestore = GetObject("winmgmts:\\.\root\default:SystemRestore")
Result = SystemRestore.CreateRestorePoint("Before registry tweaks", 12, 100)
If Result = 0 Then
    MsgBox "The restore point has been created.", vbInformation, "Restore Point"
Else
    MsgBox "The restore point could not be created (error " & Result & ").", vbExclamation, "Restore Point"
End If
