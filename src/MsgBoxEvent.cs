// Answer of a message box: true for yes/OK, false for no.
public delegate void MsgBoxEvent(bool bYes);
