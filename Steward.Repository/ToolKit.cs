/*
 * Small helpers: ComboData is an immutable ID, name and description set once through its
 * constructor, and Messenger.SetStatus writes a status line to the console.
 */
using System;

namespace Steward.ToolKit
{
    public class ComboData
    {
        public ComboData(int id, string name, string description)
        {
            ID = id;
            Name = name;
            Description = description;
        }

        public int ID { get; }
        public string Name { get; }
        public string Description { get; }
    }

    public static class Messenger
    {
        public static void SetStatus(string status)
        {
            Console.WriteLine(status);
        }
    }
}
