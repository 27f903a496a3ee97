/*
 * Carries the dialog's choices as one value: the collected entity ids, source and destination
 * indexes into AcadForm's table arrays, the style name (empty when unchanged) and the case
 * keyword.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace Acad_command
{
    public class DataChangeCode
    {
       public DataChangeCode(ObjectIdCollection col,int source, int dest, string style,string charCase)
        {
            objCol = col;
            Source = source;
            Dest = dest;
            Style = style;
            ChCase = charCase;
        }
        public ObjectIdCollection objCol { get; set; }
        public int Source{ get; set; }
        public int Dest{ get; set; }
        public string Style { get; set; }
        public string ChCase { get; set; }
    }
}
