/*
 * Models a parsed CD document as an in-memory tree of named string nodes and answers lookups and
 * edits against it. CdClassData finds a Group by name and optional id, the Group finds a DataItem
 * by name, and that item's Value nodes are returned or overwritten in place. The typed getters
 * parse each node's string with the matching .NET Parse method. InfoClass does the same kind of
 * lookup over Component and DoItem entries, returning the first Value of a named data item. Every
 * lookup uses FirstOrDefault, so when names repeat, the first match in list order wins.
 */
using Siemens.ES.CDParser.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Interfaces = Siemens.ES.CDParser.Interfaces;
using Models = Siemens.ES.CDParser.Models;

namespace Siemens.ES.CDParser.Models
{
    /// <summary>
    /// Holds one name/type/value triple; every model below is built from lists of these and finds
    /// them by NodeName.
    /// </summary>
    public class Node
    {
        public string NodeName { get; set; }
        public string NodeType { get; set; }
        public string Value
        {
            get
            {
                // For CD_XML nodes, leading and trailing CR and LF characters are stripped on
                // read, so "\r\n<x/>\r\n" reads as "<x/>"; spaces and tabs stay, and a null stored
                // value of this type makes Trim throw. Other types return the stored string
                // unchanged.
                if (NodeType == "CD_XML")
                {
                    return _value.Trim(new char[] { '\r', '\n' });
                }
                else
                {
                    return _value;
                }
            }
            set
            {
                // The raw string is stored; trimming happens only on read, so the stored text
                // keeps its line breaks.
                _value = value;
            }
        }
        private string _value;
    }
}
namespace App.Users
{
    partial class CdClassData : Interfaces.ICDClass
    {
        public Interfaces.IHeader Header { get; set; }
        public List<Group> Groups { get; set; } = new List<Group>();

        /// <summary>
        /// A null groupId matches only groups whose GroupId is also null, that is, groups with no
        /// id node, so GetGroup("A") does not find a group A whose id reads "2". The name is
        /// compared first, so only same-named groups have their id parsed, and a non-numeric id
        /// among them throws.
        /// </summary>
        public Interfaces.IGroup GetGroup(string name, int? groupId = null)
        {
            return Groups.FirstOrDefault(x => x.GroupName == name && x.GroupId == groupId);
        }

        /// <summary>
        /// Ignores ids and returns every group with this name in list order, or an empty array when
        /// none match.
        /// </summary>
        public Interfaces.IGroup[] GetGroups(string name)
        {
            Interfaces.IGroup[] groups = Groups.Where(x => x.GroupName == name).ToArray();
            return groups;
        }

        /// <summary>
        /// Header must be assigned before this is called, since it is dereferenced without a check.
        /// </summary>
        public string GetHeader(string name)
        {
            return Header.GetValue(name);
        }

        /// <summary>
        /// Returns null, not an empty array, when either the group or the data item is missing; the
        /// array holds the live Value nodes, so assigning their Value edits the model.
        /// </summary>
        public Models.Node[] GetGroupData(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroup(groupName, groupId)?.GetData(dataName)?.ToArray();
        }

        /// <summary>
        /// A null from GetGroupData passed into Select throws ArgumentNullException, so this getter
        /// and the typed getters below need the group and the item to exist.
        /// </summary>
        public string[] GetGroupDataString(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => a.Value).ToArray();
        }
        /// <summary>
        /// Each Parse applies its type's default rules: text out of range, such as "256" for a
        /// byte, throws OverflowException, and non-numeric text throws FormatException.
        /// </summary>
        public byte[] GetGroupDataUInt8(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => byte.Parse(a.Value)).ToArray();
        }

        public sbyte[] GetGroupDataInt8(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => sbyte.Parse(a.Value)).ToArray();
        }

        public ushort[] GetGroupDataUInt16(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => ushort.Parse(a.Value)).ToArray();
        }

        public short[] GetGroupDataInt16(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => short.Parse(a.Value)).ToArray();
        }

        public uint[] GetGroupDataUInt32(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => uint.Parse(a.Value)).ToArray();
        }

        public int[] GetGroupDataInt32(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => int.Parse(a.Value)).ToArray();
        }

        /// <summary>
        /// float.Parse follows the current culture, so text such as "1.5" can fail or read
        /// differently where the decimal separator is a comma.
        /// </summary>
        public float[] GetGroupDataFloat32(string groupName, string dataName, int? groupId = null)
        {
            return this.GetGroupData(groupName, dataName, groupId).Select(a => float.Parse(a.Value)).ToArray();
        }

        /// <summary>
        /// Gives null when the item has no Value nodes, but a missing group or item still throws
        /// inside FirstOrDefault, which rejects a null source.
        /// </summary>
        public string GetGroupDataSingleString(string groupName, string dataName, int? groupId = null)
        {
            var items = this.GetGroupData(groupName, dataName, groupId);
            return items.FirstOrDefault()?.Value;
        }

        /// <summary>
        /// The group is not checked for null, so a missing group throws NullReferenceException
        /// before SetData runs; the bool comes from SetData's count check.
        /// </summary>
        public bool SetGroupDataString(string groupName, string dataName, string[] values, int? groupId = null)
        {
            var group = this.GetGroup(groupName, groupId);

            return group.SetData(dataName, values);
        }

        /// <summary>
        /// This setter and the numeric setters below all pass their typed arrays to SetGroupData.
        /// </summary>
        public bool SetGroupDataUInt8(string groupName, string dataName, byte[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataInt8(string groupName, string dataName, sbyte[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataUInt16(string groupName, string dataName, ushort[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataInt16(string groupName, string dataName, short[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataUInt32(string groupName, string dataName, uint[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataInt32(string groupName, string dataName, int[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }

        public bool SetGroupDataFloat32(string groupName, string dataName, float[] values, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, values, groupId);
        }
        public bool SetGroupDataSingleString(string groupName, string dataName, string value, int? groupId = null)
        {
            return this.SetGroupData(groupName, dataName, new string[] { value }, groupId);
        }
    }
    /// <summary>
    /// Keeps its own descriptive nodes, from which the name and id are read, apart from its
    /// DataItems, which carry the payload.
    /// </summary>
    class Group : Interfaces.IGroup
    {
        public List<Models.Node> Nodes { get; set; } = new List<Models.Node>();
        public List<DataItem> DataItems { get; set; } = new List<DataItem>();
        public virtual string GroupName
        {
            get
            {
                return this.GetGroupInfo(Resources.StringTable.GetString40());
            }
        }
        /// <summary>
        /// A missing id node yields null; present text must parse as int, so "07" gives 7 and "x"
        /// throws FormatException.
        /// </summary>
        public virtual int? GroupId
        {
            get
            {
                string id = GetGroupInfo(Resources.StringTable.GetString116());
                if (id == null)
                {
                    return null;
                }

                return int.Parse(id);
            }
        }

        public string GetGroupInfo(string infoName)
        {
            return Nodes.FirstOrDefault(x => x.NodeName == infoName)?.Value;
        }

        /// <summary>
        /// Returns the first item with this name, or null if there is none.
        /// </summary>
        public List<Models.Node> GetData(string name)
        {
            return DataItems.FirstOrDefault(a => a.DataName == name)?.Values;
        }

        /// <summary>
        /// 根据Data名修改数据内容,数据中有多个<Value>时使用此方法。
        /// </summary>
        public bool SetData(string dataName, string[] values)
        {
            List<Models.Node> nodes = this.GetData(dataName);
            // All-or-nothing: when the counts differ, nothing is written and false is returned, so
            // two values against three Value nodes leave all three untouched. A missing data item
            // leaves nodes null, and reading Count then throws.
            if (nodes.Count == values.Length)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Values map to nodes by position, with the first value going to the first
                    // Value node in list order.
                    nodes[i].Value = values[i];
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    class Component : Interfaces.IComponent
    {
        public List<Models.Node> Nodes { get; set; } = new List<Models.Node>();
        public List<DataItem> DataItems { get; set; } = new List<DataItem>();

        /// <summary>
        /// Reads the same info entry that Group uses for its id, but keeps it as a string without
        /// parsing.
        /// </summary>
        public virtual string ComponentId
        {
            get
            {
                return GetComponentInfo(Resources.StringTable.GetString116());
            }
        }

        public string GetComponentInfo(string infoName)
        {
            var node = Nodes.FirstOrDefault(x => x.NodeName == infoName);

            return node?.Value;
        }

        /// <summary>
        /// Returns null when no item has this name, but a found item with no Value nodes makes
        /// First throw InvalidOperationException; only the first of several values is returned.
        /// </summary>
        public string GetConstData(string constName)
        {
            var constNode = DataItems.FirstOrDefault(x => x.DataName == constName);

            return constNode?.Values.First().Value;
        }
    }

    /// <summary>
    /// Its name comes from the same string table entry as GroupName, and every child node named
    /// "Value" counts as a value, in list order.
    /// </summary>
    class DataItem
    {
        public List<Models.Node> Nodes { get; set; } = new List<Models.Node>();

        public string DataName
        {
            get
            {
                return Nodes.FirstOrDefault(a => a.NodeName == Resources.StringTable.GetString40())?.Value;
            }
        }

        public List<Models.Node> Values
        {
            get
            {
                // A new list is built on each access, but it holds the item's own node objects,
                // which is what lets SetData write through it.
                return Nodes.Where(a => a.NodeName == "Value").ToList();
            }
        }
    }
    class DoItem : Interfaces.IDo
    {
        public List<Models.Node> Nodes { get; set; } = new List<Models.Node>();
        public List<DataItem> DataItems { get; set; } = new List<DataItem>();
        public List<DataItem> SubItems { get; set; } = new List<DataItem>();

        public string DoId
        {
            get
            {
                return Nodes.FirstOrDefault(a => a.NodeName == Resources.StringTable.GetString116())?.Value;
            }
        }

        /// <summary>
        /// Follows the same rules as Component.GetConstData: null for a missing item, and an
        /// exception for an item without values.
        /// </summary>
        public string GetConstData(string constName)
        {
            var constNode = DataItems.FirstOrDefault(x => x.DataName == constName);

            return constNode?.Values.First().Value;
        }
    }
    class Header : Interfaces.IHeader
    {
        public List<Models.Node> Nodes { get; set; } = new List<Models.Node>();

        public string GetValue(string name)
        {
            return Nodes.FirstOrDefault(a => a.NodeName == name)?.Value;
        }
    }

}
namespace App.Users
{
    class InfoClass : Interfaces.IInfoClass
    {
        public List<Component> Components { get; set; } = new List<Component>();
        public List<DoItem> DoItems { get; set; } = new List<DoItem>();
        /// <summary>
        /// Compares strings with ==, so a null componentId matches a component that lacks its id
        /// node.
        /// </summary>
        public IComponent GetComponent(string componentId)
        {
            return this.Components.FirstOrDefault(a => a.ComponentId == componentId);
        }

        /// <summary>
        /// GetComponent can return null, and calling GetConstData on it then throws
        /// NullReferenceException; GetDoData behaves the same way.
        /// </summary>
        public string GetComponentData(string componentId, string dataName)
        {
            return this.GetComponent(componentId).GetConstData(dataName);
        }

        public IDo GetDo(string doId)
        {
            return this.DoItems.FirstOrDefault(a => a.DoId == doId);
        }

        public string GetDoData(string doId, string dataName)
        {
            return this.GetDo(doId).GetConstData(dataName);
        }
    }

}
