/*
 * Adds INotifyPropertyChanged to the classes it marks and to their subclasses. Each set of a
 * non-abstract instance property is intercepted and stored, then followed by a PropertyChanged
 * event carrying the property's name. The target object, not the aspect, is passed as sender.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PostSharp.Aspects;
using PostSharp.Aspects.Advices;
using PostSharp.Extensibility;
using PostSharp.Reflection;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    [MulticastAttributeUsage(MulticastTargets.Class, Inheritance = MulticastInheritance.Strict)]
    [IntroduceInterface(typeof(INotifyPropertyChanged), OverrideAction = InterfaceOverrideAction.Ignore)]
    public sealed class NotifyPropertyChangedAttribute : InstanceLevelAspect, INotifyPropertyChanged
    {
        // Define an aspect dependency to a method called "OnPropertyChanged".
        // This method is expected to exist in the target class.
        [ImportMember("OnPropertyChanged", IsRequired = false, Order = ImportMemberOrder.BeforeIntroductions)]
        public Action<string> OnPropertyChangedMethod;

        /// <summary>
        /// Not added when the target class already has a member with this name.
        /// </summary>
        [IntroduceMember(OverrideAction = MemberOverrideAction.Ignore, Visibility = Visibility.Family, IsVirtual = true)]
        public void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this.Instance, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        private PropertyChangedEventHandler propertyChanged;

        [IntroduceMember(OverrideAction = MemberOverrideAction.Ignore)]
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks this aspect instance, so threads adding and removing handlers at
            // the same time do not lose each other's changes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.propertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.propertyChanged -= value; }
        }

        #endregion

        [MulticastPointcut(Targets = MulticastTargets.Property, Attributes = MulticastAttributes.Instance | MulticastAttributes.NonAbstract)]
        [OnLocationSetValueAdvice]
        public void OnPropertySet(LocationInterceptionArgs args)
        {
            // Setting an equal value neither stores it nor raises the event, unless the property
            // is marked [SkipPropertyEqualityCheck]. A null new value is compared as well.
            if(!args.Location.PropertyInfo.IsDefined(typeof(SkipPropertyEqualityCheckAttribute), true) && object.Equals(args.Value, args.GetCurrentValue()) == true)
                return;

            // Stores the value first, so a handler that reads the property in response sees the
            // new value.
            args.ProceedSetValue();
            this.OnPropertyChangedMethod(args.Location.Name);
        }
    }
}
