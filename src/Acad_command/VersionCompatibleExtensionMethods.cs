using Autodesk.AutoCAD.DatabaseServices;

namespace Acad_command
{
    /// <summary>
    /// Sets an entity's text style; Cad_CMD calls these for each converted text when a style is chosen.
    /// </summary>
    public static class VersionCompatibleExtensionMethods
    {
        public static void SetTextStyleId(this MText mtext, ObjectId id)
        {
            mtext.TextStyleId = id;
        }

        public static void SetTextStyleId(this DBText text, ObjectId id)
        {
            text.TextStyleId = id;
        }
    }
}
