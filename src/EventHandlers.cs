/// <summary>
/// Event callback signatures: one receives a CEvent payload, one takes no arguments.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);

public delegate void EventHandlerFunction();
