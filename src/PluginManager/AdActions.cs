public delegate void AdAction();
public delegate void AdActionString(string value);
public delegate void AdActionInt(int value);
public delegate void AdActionDoubleString(string first, string second);
