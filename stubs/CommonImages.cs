// Stand-in for the host's common image library (BelneLia.Visualisation.CommonImages): blank
// placeholder art, held as plain values with no WPF type so the navigator trees run in tests.
namespace BelneLia.Visualisation.CommonImages
{
    public class CommonImage
    {
        public CommonImage(string name, int size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; private set; }
        public int Size { get; private set; }
    }

    public class CommonImages
    {
        public static readonly CommonImages Instance = new CommonImages();

        public readonly CommonImage FolderClosedCyan_16 = new CommonImage("FolderClosedCyan_16", 16);
        public readonly CommonImage FolderOpenCyan_16 = new CommonImage("FolderOpenCyan_16", 16);
        public readonly CommonImage Flowsheet_32 = new CommonImage("Flowsheet_32", 32);
        public readonly CommonImage FlowsheetDisplayOptions_32 = new CommonImage("FlowsheetDisplayOptions_32", 32);
    }
}
