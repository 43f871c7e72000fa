// Stands in for System.Windows.Interactivity (Blend SDK): Behavior, Behavior<T> and the attached
// Interaction.Behaviors collection. Behaviours are Freezables held in a FreezableCollection set on
// their element, so bindings on a behaviour see the element's DataContext.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Freezable
    {
        internal DependencyObject associatedObject;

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
                    if (e.NewItems != null)
                        foreach (Behavior behavior in e.NewItems)
                            behavior.Attach(obj);
                };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
