/*
 * Provides fixed, in-memory sample configuration in four named profiles: cssockets, gamechat,
 * mp2015 and networking-unet. Each profile is a string-keyed map holding TitleId, SCID, a
 * Capabilities array and a SocketDefinitions list. Nothing is computed; readers index Data by
 * profile name, then by field name, and cast the object value to its stored type. The static field
 * is built once by its initializer, and the same instances are shared by every reader, so a change
 * made through it is visible everywhere. All four profiles list the same six socket entries in the
 * same order, and only gamechat has capabilities.
 */
using System.Collections.Generic;

/// <summary>
/// Reads use the Dictionary indexer or TryGetValue, and the indexer throws KeyNotFoundException for
/// an absent name: Data["unet"] fails because the profile key is "networking-unet". With the
/// default comparer, key matching is exact and case-sensitive, so socket fields must be read as
/// spelled here, including "sessionRequirment". In every socket entry, templateName equals name
/// except the first, where AllowAllSocket uses AllowAllTemplate.
/// </summary>
public class SampleSettings
{
    /// <summary>
    /// Values are stored as object, so each read needs a cast matching what was stored: name,
    /// templateName, port, TitleId and SCID are strings, protocol and sessionRequirment are boxed
    /// ints, usages and deviceUsages are int arrays, Capabilities is a string array and
    /// SocketDefinitions is a List of dictionaries. Port is a string, so (int)def["port"] throws
    /// InvalidCastException, while int.Parse turns "4444" into 4444. For example,
    /// ((string[])Data["gamechat"]["Capabilities"]).Length is 2, while the other three profiles
    /// give 0. Each profile builds its own list and arrays, so editing one profile's socket list
    /// leaves the others unchanged.
    /// </summary>
    public static Dictionary<string, Dictionary<string, object>> Data = new Dictionary<string, Dictionary<string, object>>
    {
        { "cssockets", new Dictionary<string, object>
            {
                { "TitleId", "TITLE_ID_PLACEHOLDER" },
                { "SCID", "SCID_PLACEHOLDER" },
                { "Capabilities", new string[0] },
                { "SocketDefinitions", new List<Dictionary<string, object>>
                    {
                            new Dictionary<string, object>()
                            {
                                { "name", "AllowAllSocket" },
                                { "port",  "4444" },
                                { "protocol", 1 },
                                { "usages",  new int[] { 0 , 1 , 3 } },
                                { "templateName", "AllowAllTemplate" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            },
                            new Dictionary<string, object>()
                            {
                                { "name", "GameChatTemplate" },
                                { "port",  "4323" },
                                { "protocol", 1 },
                                { "usages",  new int[] { 0 , 1 , 3, 6 } },
                                { "templateName", "GameChatTemplate" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            },
                            new Dictionary<string, object>()
                            {
                                { "name", "UdpCsSocketClient" },
                                { "port",  "6000" },
                                { "protocol", 1 },
                                { "usages",  new int[] { 0 , 1 , 3, 6 } },
                                { "templateName", "UdpCsSocketClient" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            },
                            new Dictionary<string, object>()
                            {
                                { "name", "UdpCsSocketServer" },
                                { "port",  "7000" },
                                { "protocol", 1 },
                                { "usages",  new int[] { 0 , 1 , 3, 6 } },
                                { "templateName", "UdpCsSocketServer" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            },
                            new Dictionary<string, object>()
                            {
                                { "name", "TcpCsSocketServer" },
                                { "port",  "8080" },
                                { "protocol", 0 },
                                { "usages",  new int[] { 0 , 1 , 3, 6 } },
                                { "templateName", "TcpCsSocketServer" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            },
                            new Dictionary<string, object>()
                            {
                                { "name", "TcpCsSocketClient" },
                                { "port",  "8081" },
                                { "protocol", 0 },
                                { "usages",  new int[] { 0 , 1 , 3, 6 } },
                                { "templateName", "TcpCsSocketClient" },
                                { "sessionRequirment", 1 },
                                { "deviceUsages", new int[] { 0 } }
                            }
                        }
                    }
            }
        },
        { "gamechat", new Dictionary<string, object>
            {
                { "TitleId", "TITLE_ID_PLACEHOLDER" },
                { "SCID", "SCID_PLACEHOLDER" },
                { "Capabilities", new string[] { "KinectAudio", "KinectGamechat" } },
                { "SocketDefinitions", new List<Dictionary<string, object>>
                    {
                        new Dictionary<string, object>()
                        {
                            { "name", "AllowAllSocket" },
                            { "port",  "4444" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3 } },
                            { "templateName", "AllowAllTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "GameChatTemplate" },
                            { "port",  "4323" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "GameChatTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketClient" },
                            { "port",  "6000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketServer" },
                            { "port",  "7000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketServer" },
                            { "port",  "8080" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketClient" },
                            { "port",  "8081" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        }
                    }
                }
            }
        },
        { "mp2015", new Dictionary<string, object>
            {
                { "TitleId", "TITLE_ID_PLACEHOLDER" },
                { "SCID", "SCID_PLACEHOLDER" },
                { "Capabilities", new string[0] },
                { "SocketDefinitions", new List<Dictionary<string, object>>
                    {
                        new Dictionary<string, object>()
                        {
                            { "name", "AllowAllSocket" },
                            { "port",  "4444" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3 } },
                            { "templateName", "AllowAllTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "GameChatTemplate" },
                            { "port",  "4323" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "GameChatTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketClient" },
                            { "port",  "6000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketServer" },
                            { "port",  "7000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketServer" },
                            { "port",  "8080" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketClient" },
                            { "port",  "8081" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        }
                    }
                }
            }
        },
        { "networking-unet", new Dictionary<string, object>
            {
                { "TitleId", "TITLE_ID_PLACEHOLDER" },
                { "SCID", "SCID_PLACEHOLDER" },
                { "Capabilities", new string[0] },
                { "SocketDefinitions", new List<Dictionary<string, object>>
                    {
                        new Dictionary<string, object>()
                        {
                            { "name", "AllowAllSocket" },
                            { "port",  "4444" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3 } },
                            { "templateName", "AllowAllTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "GameChatTemplate" },
                            { "port",  "4323" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "GameChatTemplate" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketClient" },
                            { "port",  "6000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "UdpCsSocketServer" },
                            { "port",  "7000" },
                            { "protocol", 1 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "UdpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketServer" },
                            { "port",  "8080" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketServer" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        },
                        new Dictionary<string, object>()
                        {
                            { "name", "TcpCsSocketClient" },
                            { "port",  "8081" },
                            { "protocol", 0 },
                            { "usages",  new int[] { 0 , 1 , 3, 6 } },
                            { "templateName", "TcpCsSocketClient" },
                            { "sessionRequirment", 1 },
                            { "deviceUsages", new int[] { 0 } }
                        }
                    }
                }
            }
        }
    };
}
