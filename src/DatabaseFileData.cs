/*
 * Immutable pair of a database file's base name and whether its localization lives in a column or
 * in a separate per-language file.
 */
using UnityEngine;

public class DatabaseFileData {

    public enum Type {
        LocalizationInColumn,
        LocalizationInFile
    }

    public string name { get; private set; }
    public Type type { get; private set; }

    // -------------------------------------------------------------------------

    public DatabaseFileData (string name, Type type) {
        this.name = name;
        this.type = type;
    }
}
