/*
 * Runs EingCom conversions and validation on the example files, writes into a fresh temporary
 * folder, and reads the outputs back through Document. Progress texts and percentages are
 * collected in order, so tests can check them by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ITRDoc;
using Xunit;

public class EingComTests
{
    /// <summary>
    /// Relative to the test run's working directory.
    /// </summary>
    const string Ex = "../../../../example/";
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder and message
    /// list.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid()).FullName + "/";
    readonly List<string> messages = new List<string>();
    readonly EingCom.EingCom com = new EingCom.EingCom();

    public EingComTests()
    {
        com.ProgressMessage += messages.Add;
        com.ProgressPercent += p => messages.Add(p + "%");
    }

    Document Load(string name)
    {
        var doc = new Document(0);
        doc.Load(dir + name);
        return doc;
    }

    Document GmlToIbn(string name)
    {
        com.GmlToIbn(Ex + "sample.gml", Ex + "template.ibn", dir + name);
        return Load(name);
    }

    string Validate(string gml)
    {
        File.WriteAllText(dir + "v.gml", gml);
        return com.XsdValidation(dir + "v.gml", Ex + "xsd/eing.xsd");
    }

    [Fact]
    public void GmlToIbnWritesConcernedParcelsAndVV2024Record()
    {
        Document doc = GmlToIbn("X.ibn");
        Assert.Equal(2, doc.Elements.Count);
        Assert.Equal("315", doc.Elements[1].Attributes["HRSZ"]);
        byte[][] rec = doc.VV2024DataRecs.Single();
        // The first two byte arrays decode as UTF-16 to the file name and to a key that uses the
        // settlement name and short location name; the third holds the raw GML bytes.
        Assert.Equal("sample.gml Liter|bt|315|39572400000577", Encoding.Unicode.GetString(rec[0]) + " " + Encoding.Unicode.GetString(rec[1]));
        Assert.Equal(File.ReadAllBytes(Ex + "sample.gml"), rec[2]);
        // The neighbour file gets the parcels that are not concerned, 314 and 316.
        Assert.Equal(new[] { "314", "316" }, Load("X.szomszéd.ibn").Elements.Skip(1).Select(e => e.Attributes["HRSZ"]));
        Assert.Equal("315 hrsz: érintett", messages[2]);
        Assert.Equal("100%", messages.Last());
    }

    [Fact]
    public void NeighbourFileKeepsUpperCaseMainFile()
    {
        // An upper-case .IBN main file still yields the neighbour file X.szomszéd.ibn, which has
        // no VV2024 record.
        Assert.Single(GmlToIbn("X.IBN").VV2024DataRecs);
        Assert.Empty(Load("X.szomszéd.ibn").VV2024DataRecs);
    }

    [Fact]
    public void IbnToGmlPutsEditedParcelsInPlaceOfConcernedOnes()
    {
        Document doc = GmlToIbn("X.ibn");
        Element frsz = doc.Elements[1];
        frsz.Attributes["HRSZ"] = "315/1";
        frsz.Points[2] = 588150;
        // This adds a second parcel with an empty GEOBJ_ID, so it has no gml:id.
        doc.Elements.Add(new Element { Attributes = new Dictionary<string, string>(frsz.Attributes) { ["GEOBJ_ID"] = "", ["HRSZ"] = "315/2" } });
        doc.Save(dir + "X.ibn");
        com.IbnToGml(dir + "X.ibn", Ex + "sample.gml", dir + "vu.gml");
        // com serves as both logs.
        var gml = new EingGml.EingGml(com, com);
        gml.Load(dir + "vu.gml");
        // The kept neighbours come first and the edited parcels follow in document order; the
        // empty id of 315/2 leaves a leading space.
        Assert.Equal("39572400000576 314,39572400000578 316,39572400000577 315/1, 315/2", string.Join(",", gml.FOLDRESZLETEK_lst.Select(f => f.GEOBJ_ID + " " + f.HRSZ)));
        // Index 2 is parcel 315/1, whose third coordinate was moved.
        Assert.Equal(588150, gml.FOLDRESZLETEK_lst[2].Pontok[2]);
    }

    [Fact]
    public void XsdValidationReportsErrorsByLine()
    {
        string sample = File.ReadAllText(Ex + "sample.gml");
        // A valid file gives an empty answer.
        Assert.Equal("", Validate(sample));
        string answer = Validate(sample.Replace("3719</FEKVES><HRSZ>314", "bt</FEKVES><HRSZ>314").Replace("<HRSZ>316</HRSZ>", ""));
        Assert.Matches("^5\\. sor: .*FEKVES.*\\s+9\\. sor: .*HRSZ.*\\s+$", answer);
        Assert.StartsWith("2. sor", Validate("<a>\n"));
    }

    [Fact]
    public void XsdValidationStopsAt100Messages()
    {
        // Inserts 150 empty parcel elements, enough to pass the message limit.
        string answer = Validate(File.ReadAllText(Ex + "sample.gml").Replace("<FOLDRESZLETEK ", string.Concat(Enumerable.Repeat("<FOLDRESZLETEK/>", 150)) + "<FOLDRESZLETEK "));
        // One hundred messages split on the separator give 101 pieces.
        Assert.Equal(101, answer.Split(new[] { ". sor: " }, StringSplitOptions.None).Length);
        // The answer ends with a closing notice after the cut.
        Assert.EndsWith("újra ellenőrizni kell a fájlt!", answer);
    }
}
