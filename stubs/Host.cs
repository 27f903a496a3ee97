// Stand-in for AutoCAD: the host's part. Usage: mono AcadStandIn.exe <plug-in dll> [<drawing file>].
// Opens the drawing, loads the plug-in as NETLOAD does, then runs the commands typed on standard
// input and lists the drawing's entities after each one. Without a drawing it starts with no
// document open, as AutoCAD can: it loads the plug-in and ends.
using System;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD
{
    public static class Host
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var database = args.Length > 1 ? new Database(args[1]) : null;
            Application.DocumentManager.MdiActiveDocument = database == null ? null : new Document(database);

            Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
            foreach (Type type in types.Where(t => t.IsClass && typeof(IExtensionApplication).IsAssignableFrom(t)))
                ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();

            while (database != null)
            {
                Console.Write("\nCommand: ");
                string command = Console.ReadLine()?.Trim();
                if (command == null)
                    break;
                if (command == "")
                    continue;
                MethodInfo method = types.SelectMany(t => t.GetMethods()).FirstOrDefault(m =>
                    m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName.Equals(command, StringComparison.OrdinalIgnoreCase) == true);
                if (method == null)
                {
                    Console.Write("Unknown command \"{0}\".", command);
                    continue;
                }
                method.Invoke(Activator.CreateInstance(method.DeclaringType), null);
                for (int i = 0; i < database.Entities.Count; i++)
                {
                    Entity entity = database.Entities[i];
                    Console.Write("\n{0} {1} [{2}] {3}", i + 1, entity.DxfName, ((TextStyleTableRecord)entity.Style.Object)?.Name, entity.Text);
                }
            }
            Console.WriteLine();
        }
    }
}
