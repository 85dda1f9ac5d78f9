// Stands in for PostSharp.Aspects.Dependencies of the PostSharp runtime: the role and ordering
// declarations an aspect carries. They only describe; the weaving orders aspects by AspectPriority.
using System;

namespace PostSharp.Aspects.Dependencies
{
    public enum AspectDependencyAction
    {
        None,
        Order,
    }

    public enum AspectDependencyPosition
    {
        Any,
        Before,
        After,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class ProvideAspectRoleAttribute : Attribute
    {
        public ProvideAspectRoleAttribute(string role)
        {
            Role = role;
        }

        public string Role { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class AspectRoleDependencyAttribute : Attribute
    {
        public AspectRoleDependencyAttribute(AspectDependencyAction action, AspectDependencyPosition position, string role)
        {
            Action = action;
            Position = position;
            Role = role;
        }

        public AspectDependencyAction Action { get; private set; }
        public AspectDependencyPosition Position { get; private set; }
        public string Role { get; private set; }
    }
}
