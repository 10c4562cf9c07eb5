using System;

using System.Reflection;
using System.IO;

using System.Windows.Forms;

using System.Xml;
using System.Xml.XPath;

namespace MELLAZO.LorvaTo.Log
{
	public static class log4netConfigurator
	{
		/// <summary>
		/// Creates the setting xml document, changes the out path. And configures log4net with the xml file.
		/// Embedded resource file named log4netBasicconfig.xml is used as the default xml template.
		/// </summary>
		public static void Configure(string outPath)
		{
			try
			{
				// create directories if needed
				string dir = Path.GetDirectoryName(outPath);
				// GetDirectoryName returns an empty string for a bare file name; in that case no
				// directory is created. CreateDirectory also creates missing parent directories.
				if (dir != "" && !Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}

				// load default xml config file with errors and warnings
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MELLAZO.LorvaTo.Log.log4netBasicconfig.xml");
				if (stream == null)
					throw new Exception("Could not find embedded resourcce MELLAZO.LorvaTo.Log.log4netBasicconfig.xml");

				XmlDocument xmldoc = new XmlDocument();
				xmldoc.Load(stream);
				stream.Close();

				// set out path
				SetOutPath(xmldoc, outPath);

				// log4net needs a stream
				MemoryStream memStream = new MemoryStream();
				// Save leaves the position at the end of the stream. Without the reset below,
				// log4net would read nothing.
				xmldoc.Save(memStream);

				// set stream to beginning
				memStream.Position = 0;

				// configure log4net
				log4net.Config.XmlConfigurator.Configure(memStream);
				// close stream
				memStream.Close();
			}
			catch (Exception)
			{
				System.Diagnostics.Debugger.Break();
				// A bare throw keeps the original stack trace for the caller.
				throw;
			}
		}
		/// <summary>
		/// Sets the out path in the existing xml document node
		/// </summary>
		/// <param name="xmldoc">xml document</param>
		/// <param name="outPath">out path</param>
		private static void SetOutPath(XmlDocument xmldoc, string outPath)
		{
			XmlNodeList nodeList = FindAppender(xmldoc);
			XmlAttribute att;
			// Only appenders whose name attribute is RollingFileAppender get the path. In those,
			// the first child named file must carry a value attribute.
			foreach (XmlNode node in nodeList)
			{
				if (IsRollingFileAppender(node))
				{
					foreach (XmlNode child in node.ChildNodes)
					{
						if (child.LocalName == "file")
						{
							att = child.Attributes["value"];
							att.Value = outPath;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Finds the Node with the parent node named "appender";
		/// </summary>
		/// <param name="node">The Node to be searched</param>
		/// <returns>Searched Node</returns>
		private static XmlNodeList FindAppender(XmlDocument node)
		{
			// Matches appender elements at any depth, not just direct children of the root.
			return node.GetElementsByTagName("appender");
		}
		/// <summary>
		/// True if the node name is "RollingFileAppender"
		/// </summary>
		/// <param name="node">node to be checked</param>
		/// <returns>True if the given node (by its attribute value) is a RollingFileAppender</returns>
		private static bool IsRollingFileAppender(XmlNode node)
		{
			XmlAttribute attributes = node.Attributes["name"];
			if (attributes == null)
				return false;

			if (attributes.Value == "RollingFileAppender")
				return true;

			return false;
		}
	}
}
// namespace MELLAZO.LorvaTo.Log
