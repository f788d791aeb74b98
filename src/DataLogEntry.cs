using System;

/// <summary>
/// What the player knows of one data-log subject (a companion, by its refID).
/// </summary>
[Serializable]
public class DataLogEntry {
    public enum DataEntryStatus {
        newlyDiscovered,
        discovered,
        undiscovered
    }

    public string refID;
    public DataEntryStatus status;
}
