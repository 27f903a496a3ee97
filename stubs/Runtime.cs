// Stand-in for AutoCAD: the part of its Runtime API that the plug-in uses.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Created and initialized by the host when it loads the plug-in (Host.Main).
    /// </summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [Flags]
    public enum CommandFlags
    {
        UsePickSet = 1,
    }

    /// <summary>
    /// Marks a method that the host runs when its name is typed at the command line.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName, CommandFlags flags)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }
}
