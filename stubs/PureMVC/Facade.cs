// Stands in for PureMVC's Facade (PureMVC.Patterns), with the game's notification names that its mediators read as Facade.X.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Facade : IFacade
    {
        public const string OPEN_MAIN_MENU = "OPEN_MAIN_MENU";
        public const string CLOSE_MAIN_MENU = "CLOSE_MAIN_MENU";
        public const string OPEN_BAG_MENU = "OPEN_BAG_MENU";
        public const string OPEN_CHARACTAR = "OPEN_CHARACTAR";
        public const string OPEN_TASK = "OPEN_TASK";
        public const string OPEN_NEWACTIVITY = "OPEN_NEWACTIVITY";
        public const string OPEN_FRIEND = "OPEN_FRIEND";
        public const string OPEN_EquipBag = "OPEN_EquipBag";
        public const string OPEN_Compound = "OPEN_Compound";
        public const string UPDATE_BAG = "UPDATE_BAG";
        public const string UPDATE_DEBRIS_BAG = "UPDATE_DEBRIS_BAG";
        public const string ADD_STRENGTH_GUILD = "ADD_STRENGTH_GUILD";
        public const string ADD_EVOlE_GUILD = "ADD_EVOlE_GUILD";
        public const string ADD_MAINREWARD_GUILD = "ADD_MAINREWARD_GUILD";
        public const string ADD_EQUIMENT_GUILD = "ADD_EQUIMENT_GUILD";

        protected static Facade m_instance;

        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
        private readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
        private readonly Dictionary<string, List<IMediator>> interests = new Dictionary<string, List<IMediator>>();

        protected Facade()
        {
            InitializeFacade();
        }

        public static Facade Instance
        {
            get
            {
                if (m_instance == null) m_instance = new Facade();
                return m_instance;
            }
        }

        protected virtual void InitializeFacade()
        {
            InitializeModel();
            InitializeController();
            InitializeView();
        }

        protected virtual void InitializeModel() { }
        protected virtual void InitializeController() { }
        protected virtual void InitializeView() { }

        public virtual void RegisterCommand(string notificationName, Type commandType)
        {
            commands[notificationName] = commandType;
        }

        public virtual void RemoveCommand(string notificationName)
        {
            commands.Remove(notificationName);
        }

        public virtual bool HasCommand(string notificationName)
        {
            return commands.ContainsKey(notificationName);
        }

        public virtual void RegisterMediator(IMediator mediator)
        {
            if (mediator == null || mediators.ContainsKey(mediator.MediatorName)) return;
            mediators[mediator.MediatorName] = mediator;
            IList<string> names = mediator.ListNotificationInterests();
            if (names != null)
            {
                foreach (string name in names)
                {
                    List<IMediator> list;
                    if (!interests.TryGetValue(name, out list)) interests[name] = list = new List<IMediator>();
                    if (!list.Contains(mediator)) list.Add(mediator);
                }
            }
            mediator.OnRegister();
        }

        public virtual IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            return mediatorName != null && mediators.TryGetValue(mediatorName, out mediator) ? mediator : null;
        }

        public virtual IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator = RetrieveMediator(mediatorName);
            if (mediator == null) return null;
            mediators.Remove(mediatorName);
            foreach (List<IMediator> list in interests.Values) list.Remove(mediator);
            mediator.OnRemove();
            return mediator;
        }

        public virtual bool HasMediator(string mediatorName)
        {
            return mediatorName != null && mediators.ContainsKey(mediatorName);
        }

        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            NotifyObservers(new Notification(notificationName, body, type));
        }

        /// <summary>
        /// Unlike PureMVC, where a command and the mediators are observers called in the order they
        /// registered for a name, a registered command here always runs before every interested
        /// mediator.
        /// </summary>
        public virtual void NotifyObservers(INotification notification)
        {
            Type commandType;
            if (notification.Name != null && commands.TryGetValue(notification.Name, out commandType))
            {
                ICommand command = (ICommand)Activator.CreateInstance(commandType);
                command.Execute(notification);
            }
            List<IMediator> list;
            if (notification.Name == null || !interests.TryGetValue(notification.Name, out list)) return;
            foreach (IMediator mediator in list.ToArray())
            {
                // A mediator removed while this loop runs is skipped here, while PureMVC calls
                // each observer in its copied list, even one removed meanwhile.
                if (mediators.ContainsValue(mediator)) mediator.HandleNotification(notification);
            }
        }
    }
}
