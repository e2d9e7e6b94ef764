/*
 * Defines extra data that travels with orders. An abstract base offers a shallow Clone. A
 * root-order type holds an algorithm name and its name/value parameters, can flatten them to one
 * delimited string and parse that back, and overrides Clone so copies do not share the parameter
 * list. A child-order type holds only an int, and a separate class wraps an XML string.
 */
namespace TORLAFEN.Data
{
	using System;
	using System.Text;
	using System.Collections.Generic;

	using ProtoSharp.Core;

	public abstract class ExtendedData
	{
		/// <summary>
		/// MemberwiseClone copies fields shallowly, so a subclass with reference-type fields shares
		/// them with its copy unless it overrides this.
		/// </summary>
		public virtual ExtendedData Clone()
		{
			return (ExtendedData)this.MemberwiseClone();
		}

	} //ExtendedData class

	public class OsmRootOrder : ExtendedData
	{
		public const string ParamsDelimiter = "<;>";
		public const string NameValueDelimiter = "<=>";

		public class AlgoParam
		{
			[Tag(1)]
			public string Name = string.Empty;
			[Tag(2)]
			public string Value = string.Empty;

			public AlgoParam(string name, string value)
			{
				this.Name = name;
				this.Value = value;
			}

			public AlgoParam() {}
		}

		[Tag(10)]
		public string AlgoName = string.Empty;

		[Tag(100)]
		public List<AlgoParam> AlgoParams = new List<AlgoParam>();

		public void AddParam(string name, string value)
		{
			AlgoParams.Add(new AlgoParam(name, value));
		}

		/// <summary>
		/// Each parameter becomes name, "&lt;=&gt;", value, "&lt;;&gt;", so [(Qty,5),(Px,10)] gives
		/// "Qty&lt;=&gt;5&lt;;&gt;Px&lt;=&gt;10&lt;;&gt;"; a null or empty list gives an empty
		/// string.
		/// </summary>
		public static string FormatAlgoParams(List<AlgoParam> Params)
		{
			StringBuilder sb = new StringBuilder();
			if(Params != null)
				foreach(AlgoParam p in Params)
					sb.AppendFormat("{0}{1}{2}{3}", p.Name, NameValueDelimiter, p.Value, ParamsDelimiter);
			return sb.ToString();
		}

		public static List<AlgoParam> UnformatAlgoParams(string s)
		{
			List<AlgoParam> l = new List<AlgoParam>();
			if(!string.IsNullOrEmpty(s))
			{
				// RemoveEmptyEntries drops the empty piece after the "<;>" that FormatAlgoParams
				// writes after every parameter, so "Qty<=>5<;>" yields one item, not two.
				string[] items = s.Split(new string[] { ParamsDelimiter }, StringSplitOptions.RemoveEmptyEntries);
				string[] pv;
				foreach(string item in items)
				{
					pv = item.Split(new string[] { NameValueDelimiter }, StringSplitOptions.None);
					l.Add(new AlgoParam(pv[0], pv[1]));
				}
			}
			return l;
		}

		public override ExtendedData Clone()
		{
			// A new instance already starts with an empty AlgoParams list, so a source whose list
			// is null gives a clone with an empty list; otherwise every parameter is copied into a
			// new AlgoParam, and the clone shares no parameter objects with the source.
			OsmRootOrder clone = new OsmRootOrder();
			clone.AlgoName = this.AlgoName;
			if(this.AlgoParams != null)
			{
				clone.AlgoParams = new List<AlgoParam>(this.AlgoParams.Count);
				foreach(AlgoParam p in this.AlgoParams)
					clone.AddParam(p.Name, p.Value);
			}
			return clone;
		}
	} //OsmRootOrder class

	public class OsmChildOrder : ExtendedData
	{
		[Tag(10)]
		public int OsmRootID = 0; // ID of the parent OSM order
	} //OsmChildOrder class

	public class OsmAlgoList
	{
		[Tag(1)]
		public string XmlString;
	} //OsmAlgoList class
}
