// Stands in for PostSharp.Aspects.Internals of the PostSharp runtime: the typed binding and
// argument classes through which PostSharp's woven property setters (and the hand-woven ones in
// the parts) reach the stored value: ProceedSetValue stores through TypedBinding.SetValue,
// GetCurrentValue reads through TypedBinding.GetValue, Value is TypedValue.
namespace PostSharp.Aspects.Internals
{
    /// <summary>
    /// Reads and writes one location (property) of an instance.
    /// </summary>
    public abstract class LocationBinding<T>
    {
        public abstract T GetValue(ref object instance, Arguments index, object aspectArgs);
        public abstract void SetValue(ref object instance, Arguments index, T value, object aspectArgs);
    }

    public sealed class LocationInterceptionArgsImpl<T> : LocationInterceptionArgs
    {
        public LocationInterceptionArgsImpl(object instance, Arguments index)
            : base(instance, index)
        {
        }

        public LocationBinding<T> TypedBinding { get; set; }
        public T TypedValue { get; set; }

        public override object Value
        {
            get { return TypedValue; }
            set { TypedValue = (T)value; }
        }

        public override object GetCurrentValue()
        {
            object instance = Instance;
            T value = TypedBinding.GetValue(ref instance, Index, null);
            Instance = instance;
            return value;
        }

        public override void ProceedGetValue()
        {
            object instance = Instance;
            TypedValue = TypedBinding.GetValue(ref instance, Index, null);
            Instance = instance;
        }

        public override void ProceedSetValue()
        {
            object instance = Instance;
            TypedBinding.SetValue(ref instance, Index, TypedValue, null);
            Instance = instance;
        }
    }
}
