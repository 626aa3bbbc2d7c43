/*
 * Region described by a settable list of RandomMapHexData entries.
 */
using System.Collections.Generic;

public interface IRegion {
    List<RandomMapHexData> coordList {get;set;}
}
