// Stand-in for the CAD program's ITRDoc document library: what EingCom calls, saved as plain XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ITRDoc
{
    public class Element
    {
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
        public List<double> Points = new List<double>();
    }

    public class Document
    {
        public List<Element> Elements = new List<Element>();

        public List<byte[][]> VV2024DataRecs = new List<byte[][]>();

        public Document(int flags)
        {
        }

        public void Load(string path)
        {
            XElement root = XElement.Load(path);
            Elements = root.Elements("e").Select(e => new Element
            {
                Attributes = e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value),
                Points = e.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToList()
            }).ToList();
            VV2024DataRecs = root.Elements("VV2024").Select(r => r.Value.Split(' ').Select(Convert.FromBase64String).ToArray()).ToList();
        }

        public void Save(string path)
        {
            new XElement("ibn",
                Elements.Select(e => new XElement("e", e.Attributes.Select(a => new XAttribute(a.Key, a.Value)),
                    string.Join(" ", e.Points.Select(p => p.ToString("R", CultureInfo.InvariantCulture))))),
                VV2024DataRecs.Select(r => new XElement("VV2024", string.Join(" ", r.Select(Convert.ToBase64String))))).Save(path);
        }

        public void Close()
        {
            Elements.Clear();
        }

        public void AppendVV2024DataRec(byte[] fileName, byte[] neighbours, byte[] gml)
        {
            VV2024DataRecs.Add(new[] { fileName, neighbours, gml });
        }
    }
}
