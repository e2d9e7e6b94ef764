/*
 * Reads the server's algorithm list from XML into a map from each algorithm name to its parameter
 * names, and checks the OSM root data of an order or draft against it. Only parameter names are
 * kept; the types and defaults in the XML are not read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TORLAFEN.Data;

namespace TORLAFEN.API.OSM.Info
{
    /// <summary>
    /// The OSM algorithms the server offers, read from its XML: &lt;Algos&gt;&lt;Algo Name=".."&gt;&lt;Param Name=".." Type=".." Default=".."/&gt;&lt;/Algo&gt;&lt;/Algos&gt;.
    /// </summary>
    public class IAlgoList
    {
        readonly Dictionary<string, List<string>> algos = new Dictionary<string, List<string>>();

        internal IAlgoList(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            // GetElementsByTagName finds Algo elements at any depth; an algorithm name given twice
            // keeps the parameters of the last one.
            foreach (XmlElement algo in document.GetElementsByTagName("Algo"))
            {
                List<string> parameters = new List<string>();
                foreach (XmlElement param in algo.GetElementsByTagName("Param"))
                    parameters.Add(param.GetAttribute("Name"));
                algos[algo.GetAttribute("Name")] = parameters;
            }
        }

        public void ValidateRootOrder(Order rootOrder)
        {
            Validate(rootOrder.ExtData);
        }

        public void ValidateRootDraft(OrderDraft draft)
        {
            Validate(draft.ExtData);
        }

        /// <summary>
        /// Throws unless the extended data names an algorithm of the list and only parameters it has.
        /// </summary>
        void Validate(ExtendedData data)
        {
            // Missing extended data and extended data of another kind both fail here.
            OsmRootOrder root = data != null ? data.Entity as OsmRootOrder : null;
            if (root == null)
                throw new TORLAFENError("The order is not an OSM root order");
            List<string> parameters;
            // A null algorithm name is looked up as the empty string, because a null dictionary
            // key would throw ArgumentNullException.
            if (!algos.TryGetValue(root.AlgoName ?? string.Empty, out parameters))
                throw new TORLAFENError("Unknown OSM algorithm " + root.AlgoName);
            // Parameter names must match exactly and case-sensitively; a null parameter list
            // passes.
            if (root.AlgoParams != null)
                foreach (OsmRootOrder.AlgoParam param in root.AlgoParams)
                    if (!parameters.Contains(param.Name))
                        throw new TORLAFENError(string.Format("OSM algorithm {0} has no parameter {1}", root.AlgoName, param.Name));
        }

        public override string ToString()
        {
            return string.Join(", ", algos.Keys);
        }
    }
}
