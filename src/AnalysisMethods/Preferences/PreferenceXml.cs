using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.BELDEREX.Analysis.Methods
{
	/// <summary>
	/// The plain XML layout shared by the preference classes: how a value is written as the text
	/// of an attribute and read back, and how a document is written to and read from a file.
	/// Numbers use the invariant culture, so a file reads the same under every culture.
	/// </summary>
	internal static class PreferenceXml
	{
		/// <summary>Creates the element <paramref name="name"/> under <paramref name="parent"/>.</summary>
		public static XmlElement AddElement(XmlNode parent, string name)
		{
			XmlDocument document = parent as XmlDocument ?? parent.OwnerDocument;
			XmlElement element = document.CreateElement(name);
			parent.AppendChild(element);
			return element;
		}

		/// <summary>The first child element named <paramref name="name"/>, or null.</summary>
		public static XmlElement Child(XmlElement parent, string name)
		{
			return parent == null ? null : parent[name];
		}

		public static void Write(XmlElement element, string name, string value)
		{
			element.SetAttribute(name, value ?? string.Empty);
		}

		public static void Write(XmlElement element, string name, bool value)
		{
			element.SetAttribute(name, XmlConvert.ToString(value));
		}

		public static void Write(XmlElement element, string name, int value)
		{
			element.SetAttribute(name, XmlConvert.ToString(value));
		}

		public static void Write(XmlElement element, string name, float value)
		{
			element.SetAttribute(name, XmlConvert.ToString(value));
		}

		/// <summary>
		/// A known colour is written by its name, so that it reads back equal to the named colour;
		/// any other as #AARRGGBB.
		/// </summary>
		public static void Write(XmlElement element, string name, Color value)
		{
			element.SetAttribute(name, value.IsKnownColor ? value.Name : "#" + value.ToArgb().ToString("X8", CultureInfo.InvariantCulture));
		}

		public static void Write<T>(XmlElement element, string name, T value) where T : struct
		{
			element.SetAttribute(name, value.ToString());
		}

		/// <summary>True if <paramref name="element"/> has the attribute; the readers below keep the value they are given otherwise.</summary>
		private static bool TryGet(XmlElement element, string name, out string text)
		{
			text = null;
			if (element == null || !element.HasAttribute(name)) return false;
			text = element.GetAttribute(name);
			return true;
		}

		public static string Read(XmlElement element, string name, string fallback)
		{
			string text;
			return TryGet(element, name, out text) ? text : fallback;
		}

		public static bool Read(XmlElement element, string name, bool fallback)
		{
			string text;
			return TryGet(element, name, out text) ? XmlConvert.ToBoolean(text) : fallback;
		}

		public static int Read(XmlElement element, string name, int fallback)
		{
			string text;
			return TryGet(element, name, out text) ? XmlConvert.ToInt32(text) : fallback;
		}

		public static float Read(XmlElement element, string name, float fallback)
		{
			string text;
			return TryGet(element, name, out text) ? XmlConvert.ToSingle(text) : fallback;
		}

		public static Color Read(XmlElement element, string name, Color fallback)
		{
			string text;
			if (!TryGet(element, name, out text)) return fallback;
			if (text.StartsWith("#", StringComparison.Ordinal))
			{
				return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
			}
			Color named = Color.FromName(text);
			if (!named.IsKnownColor)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a colour.", text));
			}
			return named;
		}

		/// <summary>Reads a member name of the enum <typeparamref name="T"/>; FormatException for any other text.</summary>
		public static T Read<T>(XmlElement element, string name, T fallback) where T : struct
		{
			string text;
			if (!TryGet(element, name, out text)) return fallback;
			if (!Enum.IsDefined(typeof(T), text))
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a {1}.", text, typeof(T).Name));
			}
			return (T)Enum.Parse(typeof(T), text);
		}

		/// <summary>A new document whose root element is <paramref name="rootName"/>.</summary>
		public static XmlElement CreateRoot(string rootName)
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
			return AddElement(document, rootName);
		}

		/// <summary>
		/// Writes the document of <paramref name="root"/> to <paramref name="fileName"/>, creating
		/// its folder. The text goes to a temporary file first, so an interrupted write leaves the
		/// old file whole.
		/// </summary>
		public static void Save(XmlElement root, string fileName)
		{
			string fullName = Path.GetFullPath(fileName);
			string folder = Path.GetDirectoryName(fullName);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			string temporary = fullName + ".tmp";
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			using (XmlWriter writer = XmlWriter.Create(temporary, settings))
			{
				root.OwnerDocument.Save(writer);
			}
			if (File.Exists(fullName))
			{
				File.Delete(fullName);
			}
			File.Move(temporary, fullName);
		}

		/// <summary>
		/// Reads <paramref name="fileName"/> and returns its root element; XmlException when the
		/// root is not named <paramref name="rootName"/>.
		/// </summary>
		public static XmlElement Load(string fileName, string rootName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != rootName)
			{
				throw new XmlException(string.Format(CultureInfo.InvariantCulture, "'{0}' holds no {1} element at its root.", fileName, rootName));
			}
			return root;
		}
	}
}
