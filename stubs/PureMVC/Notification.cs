// Stands in for PureMVC's Notification (PureMVC.Patterns).
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }
        public object Body { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Gives one line, where PureMVC's ToString puts name, body and type on separate lines.
        /// </summary>
        public override string ToString()
        {
            return "Notification " + Name + " body " + Body + " type " + Type;
        }
    }
}
