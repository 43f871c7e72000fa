// Stands in for System.Windows.Interactivity (Blend SDK): Behavior, Behavior<T>, the attached
// Interaction.Behaviors and Interaction.Triggers collections, EventTrigger and InvokeCommandAction.
// Behaviours and triggers are Freezables held in a FreezableCollection set on their element, so
// bindings on them see the element's DataContext.
using System.Collections.Specialized;
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Freezable
    {
        internal DependencyObject associatedObject;

        /// <summary>
        /// Attach only records the element and calls OnAttached. Blend's Behavior first throws
        /// InvalidOperationException when the element is not of the behaviour's type or the
        /// behaviour is already attached elsewhere; here a wrong type surfaces only as an
        /// InvalidCastException from AssociatedObject.
        /// </summary>
        internal void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)associatedObject; }
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject obj)
        {
            var behaviors = (FreezableCollection<Behavior>)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                ((INotifyCollectionChanged)behaviors).CollectionChanged += (sender, e) =>
                {
                    // Only added items are handled, so removing a behaviour does not detach it,
                    // and this stub has no OnDetaching, unlike Blend's BehaviorCollection.
                    if (e.NewItems != null)
                        foreach (Behavior behavior in e.NewItems)
                            behavior.Attach(obj);
                };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(FreezableCollection<EventTrigger>), typeof(Interaction));

        public static FreezableCollection<EventTrigger> GetTriggers(DependencyObject obj)
        {
            var triggers = (FreezableCollection<EventTrigger>)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new FreezableCollection<EventTrigger>();
                ((INotifyCollectionChanged)triggers).CollectionChanged += (sender, e) =>
                {
                    if (e.NewItems != null)
                        foreach (EventTrigger trigger in e.NewItems)
                            trigger.Attach(obj);
                };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>
    /// Runs its actions whenever the named event of its element is raised.
    /// </summary>
    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("ShadowActions", typeof(FreezableCollection<TriggerAction>), typeof(EventTrigger));

        public EventTrigger()
        {
            SetValue(ActionsProperty, new FreezableCollection<TriggerAction>());
        }

        /// <summary>
        /// Defaults to null here, so an EventTrigger without EventName fails in Attach; Blend's
        /// EventTrigger defaults to Loaded.
        /// </summary>
        public string EventName { get; set; }

        public FreezableCollection<TriggerAction> Actions
        {
            get { return (FreezableCollection<TriggerAction>)GetValue(ActionsProperty); }
        }

        internal void Attach(DependencyObject obj)
        {
            var e = obj.GetType().GetEvent(EventName);
            e.AddEventHandler(obj, Delegate.CreateDelegate(e.EventHandlerType, this, typeof(EventTrigger).GetMethod("OnEvent", Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance)));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (TriggerAction action in Actions)
                action.Invoke(e);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }
    }

    public abstract class TriggerAction : Freezable
    {
        protected internal abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected internal override void Invoke(object parameter)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
