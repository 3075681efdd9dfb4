/*
 * Wires a named event of a view to a command when the behavior is attached. The event is looked up
 * by name through reflection, and a delegate of the event's own handler type is built over the
 * private OnEvent method. That same delegate is added on attach and removed on detach. The
 * behavior follows the view's binding context, so its Command and CommandParameter bindings stay
 * current.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mivolin.App.Behaviors
{
    /// <summary>
    /// Runs a command when an event of the view fires, handing it an
    /// <see cref="EventToCommandArgs"/> with the sender, the event arguments and the command
    /// parameter. The behavior takes the view's BindingContext, so its bindings resolve like the
    /// view's.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        /// <summary>
        /// These three are kept from attach so that detach can remove exactly the delegate that was
        /// added and stop following the view.
        /// </summary>
        private View associatedObject;
        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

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

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // EventName must already be set when the behavior is attached; a name the view's type
            // does not have throws ArgumentException, and then no handler is added.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException($"[{bindable.GetType().Name}] has no event [{EventName}].");
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // CreateDelegate binds OnEvent(object, object) to this instance for the event's
            // handler type; this works because reference-type sender and argument parameters
            // accept the less derived object.
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            eventInfo.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            associatedObject = null;

            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            var args = new EventToCommandArgs
            {
                Sender            = sender,
                EventArgs         = eventArgs,
                ResolvedParameter = CommandParameter
            };

            // The whole EventToCommandArgs, not CommandParameter alone, goes to both CanExecute
            // and Execute.
            if (Command != null && Command.CanExecute(args))
            {
                Command.Execute(args);
            }
        }
    }
}
