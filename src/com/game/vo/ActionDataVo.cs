/*
 * Loads the action table from an XML file beside the executable into one object in a single pass.
 * The root's comma-separated function names become an index list. Each role element becomes a map
 * of its states by name, and each state gathers its check and event children in document order.
 * ReadCheck parses one check; ReadEvent parses one event and calls ReadCheck for a check nested
 * inside it. No parse error is caught, so a bad number or enum name makes Read throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace com.game.vo
{
    /// <summary>
    /// The action table: each role model's clips with their events and state checks, and the
    /// functions events may call. Read from Data/ActionData.xml.
    /// </summary>
    public class ActionDataVo
    {
        public const string FILE = "Data/ActionData.xml";

        public Dictionary<string, object> roleList = new Dictionary<string, object>();
        public List<string> functionList = new List<string>();

        /// <summary>
        /// Reads the table: &lt;actions functions="A,B"&gt;&lt;role id&gt;&lt;state name&gt; with
        /// &lt;change eqType value actionId/&gt; checks and &lt;event time function int string&gt; events,
        /// an event holding a &lt;change/&gt; being a state check.
        /// </summary>
        public static ActionDataVo Read()
        {
            XmlDocument doc = new XmlDocument();
            // The path is resolved against the application base directory, not the working
            // directory.
            doc.Load(Path.Combine(AppContext.BaseDirectory, FILE));
            ActionDataVo data = new ActionDataVo();
            string functions = doc.DocumentElement.GetAttribute("functions");
            // Without this check an empty or missing attribute would split into one empty name at
            // index 0; "A,B" gives A at index 0 and B at 1, the indexes an event's function
            // attribute uses.
            if (functions.Length > 0)
            {
                data.functionList.AddRange(functions.Split(','));
            }
            // GetElementsByTagName searches all descendants, so role elements nested at any depth
            // are read, as are states at any depth under a role.
            foreach (XmlElement role in doc.DocumentElement.GetElementsByTagName("role"))
            {
                ARoleVo roleVo = new ARoleVo();
                foreach (XmlElement state in role.GetElementsByTagName("state"))
                {
                    AStateVo stateVo = new AStateVo { name = state.GetAttribute("name") };
                    foreach (XmlElement child in state.ChildNodes)
                    {
                        if (child.Name == "change")
                        {
                            stateVo.AEventChanges.Add(ReadCheck(child));
                        }
                        else if (child.Name == "event")
                        {
                            stateVo.AEvents.Add(ReadEvent(child));
                        }
                    }
                    // A repeated state name replaces the earlier one; a repeated role id below
                    // does the same.
                    roleVo.Astates[stateVo.name] = stateVo;
                }
                data.roleList[role.GetAttribute("id")] = roleVo;
            }
            return data;
        }

        private static AEventStateCheckVo ReadCheck(XmlElement e)
        {
            return new AEventStateCheckVo
            {
                eqType = (EqualsType)Enum.Parse(typeof(EqualsType), e.GetAttribute("eqType")),
                value = int.Parse(e.GetAttribute("value")),
                actionId = e.GetAttribute("actionId")
            };
        }

        private static AEventVo ReadEvent(XmlElement e)
        {
            AEventVo vo = new AEventVo
            {
                time = float.Parse(e.GetAttribute("time"), CultureInfo.InvariantCulture),
                stringParameter = e.GetAttribute("string")
            };
            // function and int are optional and stay 0 when absent, so an event without function
            // still points at the first function.
            if (e.HasAttribute("function"))
            {
                vo.functionIndex = int.Parse(e.GetAttribute("function"));
            }
            if (e.HasAttribute("int"))
            {
                vo.intParameter = int.Parse(e.GetAttribute("int"));
            }
            // Only the first change child is read as the event's check.
            XmlElement change = e["change"];
            if (change != null)
            {
                vo.aEventChange = ReadCheck(change);
            }
            return vo;
        }
    }
}
