// The battle names the event-object mother of a unit's play sequence by its C++ name.
global using CScan = ScriptEventObjectHandleMother;
