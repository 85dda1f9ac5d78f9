// ReSharper disable All

using System;
using System.ComponentModel;
using System.Diagnostics;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VnaApp.CalKits;
using PostSharp.Aspects;
using PostSharp.Aspects.Internals;
using PostSharp.Reflection;
using System.Reflection;

namespace ZENDARO.VnaGui.View
{
  /// <summary>
  /// Holds one calibration kit and exposes its open, short, short1, short2, waveguide and thru
  /// parameters as text properties that raise change notifications. Every setter packs its value
  /// into PostSharp interception arguments and passes them to a per-instance
  /// NotifyPropertyChangedAttribute. Each property also has a nested binding object whose SetValue
  /// writes the backing field, and the aspect reaches that object through the arguments. Getters
  /// skip the aspect and read the fields directly. Assigning CalKit stores the kit and then refills
  /// the text properties from each section the kit has, each through its own setter. AspectData
  /// resolves the reflected property metadata once for the whole type.
  /// </summary>
  internal class UserCalKit : PropertyChangedInStep, IUserCalKit, INotifyPropertyChanged
  {
    /// <summary>
    /// Kit most recently assigned through CalKit. Only CalKitBinding.SetValue writes it, and it
    /// stays null until the first assignment.
    /// </summary>
    private ICalKit _calKit;
    /// <summary>
    /// _c0 through _c3 hold the Open section's Capacitance0 to Capacitance3 as text formatted with
    /// the F terminator. They change only when a kit with an Open section is assigned or when C0 to
    /// C3 are set directly.
    /// </summary>
    private string _c0;
    private string _c1;
    private string _c2;
    private string _c3;
    /// <summary>
    /// Open section length as text, formatted with the PICO terminator.
    /// </summary>
    private string _openLength;
    /// <summary>
    /// _l0 through _l3 hold the Short section's Inductance0 to Inductance3 as text formatted with
    /// the H terminator.
    /// </summary>
    private string _l0;
    private string _l1;
    private string _l2;
    private string _l3;
    /// <summary>
    /// Short section length as text, formatted with the PICO terminator.
    /// </summary>
    private string _shortLength;
    /// <summary>
    /// _ll0 through _ll3 mirror _l0 to _l3 but take their values from the Short1 section.
    /// </summary>
    private string _ll0;
    private string _ll1;
    private string _ll2;
    private string _ll3;
    /// <summary>
    /// Short1 section length as text, formatted with the PICO terminator.
    /// </summary>
    private string _short1Length;
    /// <summary>
    /// _lll0 through _lll3 take their values from the Short2 section, again formatted with the H
    /// terminator.
    /// </summary>
    private string _lll0;
    private string _lll1;
    private string _lll2;
    private string _lll3;
    /// <summary>
    /// Short2 section length as text, formatted with the PICO terminator.
    /// </summary>
    private string _short2Length;
    /// <summary>
    /// WaveguideParams.CutOffFreq as text, formatted with the NONE terminator.
    /// </summary>
    private string _cutoffFreq;
    /// <summary>
    /// Thru section length as text, formatted with the PICO terminator.
    /// </summary>
    private string _thruLength;
    /// <summary>
    /// Aspect instance owned by this object. Every setter and every PropertyChanged subscription
    /// dereferences it, so it must exist before any of them run. The constructor creates it as its
    /// only step.
    /// </summary>
    private NotifyPropertyChangedAttribute _notifyAspect;

    /// <summary>
    /// Reading returns the stored kit. Assigning does more than store it, because
    /// CalKitBinding.SetValue also rewrites the text properties for each section the new kit
    /// contains.
    /// </summary>
    public ICalKit CalKit
    {
      get
      {
        return GetCalKit();
      }
      set
      {
        // The setter does not touch _calKit itself. Storing the kit and refreshing the text fields
        // both happen in CalKitBinding.SetValue, which the aspect reaches through TypedBinding.
        UserCalKit target = this;
        LocationInterceptionArgsImpl<ICalKit> args;
        // No index arguments are needed, because none of these properties is an indexer.
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<ICalKit>(target, arguments);
        // Ties this call to the reflected CalKit property that AspectData resolved once for the
        // type.
        args.Location = UserCalKit.AspectData.CalKitLocation;
        args.TypedBinding = UserCalKit.CalKitBinding.singleton;
        args.TypedValue = value;
        // Control passes to the aspect from here. Any nested setter calls made by CalKitBinding
        // happen inside this call.
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Open.Capacitance0 when a kit with an Open section is assigned. It can also be
    /// set on its own, and that leaves the kit untouched.
    /// </summary>
    public string C0
    {
      get
      {
        return GetC0();
      }
      // Same pattern as every setter: target, empty arguments, the reflected location, the
      // singleton binding and the new value go to the aspect, and C0Binding performs the store.
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.C0Location;
        args.TypedBinding = UserCalKit.C0Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Open.Capacitance1. Setting the text never writes back into the kit.
    /// </summary>
    public string C1
    {
      get
      {
        return GetC1();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.C1Location;
        args.TypedBinding = UserCalKit.C1Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Open.Capacitance2 with the F terminator.
    /// </summary>
    public string C2
    {
      get
      {
        return GetC2();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.C2Location;
        args.TypedBinding = UserCalKit.C2Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Open.Capacitance3 with the F terminator.
    /// </summary>
    public string C3
    {
      get
      {
        return GetC3();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.C3Location;
        args.TypedBinding = UserCalKit.C3Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Open.Length with the PICO terminator.
    /// </summary>
    public string OpenLength
    {
      get
      {
        return GetOpenLength();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.OpenLengthLocation;
        args.TypedBinding = UserCalKit.OpenLengthBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short.Inductance0 with the H terminator when the kit has a Short section.
    /// </summary>
    public string L0
    {
      get
      {
        return GetL0();
      }
      // The location and binding pair must belong to the same property. A mismatched pair would
      // send the value to a different backing field.
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.L0Location;
        args.TypedBinding = UserCalKit.L0Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short.Inductance1.
    /// </summary>
    public string L1
    {
      get
      {
        return GetL1();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.L1Location;
        args.TypedBinding = UserCalKit.L1Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short.Inductance2.
    /// </summary>
    public string L2
    {
      get
      {
        return GetL2();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.L2Location;
        args.TypedBinding = UserCalKit.L2Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short.Inductance3.
    /// </summary>
    public string L3
    {
      get
      {
        return GetL3();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.L3Location;
        args.TypedBinding = UserCalKit.L3Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short.Length with the PICO terminator.
    /// </summary>
    public string ShortLength
    {
      get
      {
        return GetShortLength();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.ShortLengthLocation;
        args.TypedBinding = UserCalKit.ShortLengthBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short1.Inductance0 when the kit has a Short1 section. If it does not, the
    /// previous text remains.
    /// </summary>
    public string LL0
    {
      get
      {
        return GetLL0();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LL0Location;
        args.TypedBinding = UserCalKit.LL0Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short1.Inductance1.
    /// </summary>
    public string LL1
    {
      get
      {
        return GetLL1();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LL1Location;
        args.TypedBinding = UserCalKit.LL1Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short1.Inductance2.
    /// </summary>
    public string LL2
    {
      get
      {
        return GetLL2();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LL2Location;
        args.TypedBinding = UserCalKit.LL2Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short1.Inductance3.
    /// </summary>
    public string LL3
    {
      get
      {
        return GetLL3();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LL3Location;
        args.TypedBinding = UserCalKit.LL3Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short1.Length with the PICO terminator.
    /// </summary>
    public string Short1Length
    {
      get
      {
        return GetShort1Length();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.Short1LengthLocation;
        args.TypedBinding = UserCalKit.Short1LengthBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short2.Inductance0 when the kit has a Short2 section.
    /// </summary>
    public string LLL0
    {
      get
      {
        return GetLLL0();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LLL0Location;
        args.TypedBinding = UserCalKit.LLL0Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short2.Inductance1.
    /// </summary>
    public string LLL1
    {
      get
      {
        return GetLLL1();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LLL1Location;
        args.TypedBinding = UserCalKit.LLL1Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short2.Inductance2.
    /// </summary>
    public string LLL2
    {
      get
      {
        return GetLLL2();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LLL2Location;
        args.TypedBinding = UserCalKit.LLL2Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short2.Inductance3.
    /// </summary>
    public string LLL3
    {
      get
      {
        return GetLLL3();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.LLL3Location;
        args.TypedBinding = UserCalKit.LLL3Binding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Short2.Length with the PICO terminator.
    /// </summary>
    public string Short2Length
    {
      get
      {
        return GetShort2Length();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.Short2LengthLocation;
        args.TypedBinding = UserCalKit.Short2LengthBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from WaveguideParams.CutOffFreq with the NONE terminator, and only when the kit
    /// carries waveguide parameters.
    /// </summary>
    public string CutoffFreq
    {
      get
      {
        return GetCutoffFreq();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.CutoffFreqLocation;
        args.TypedBinding = UserCalKit.CutoffFreqBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Filled from Thru.Length with the PICO terminator when the kit has a Thru section. It is the
    /// last value refreshed after a CalKit assignment.
    /// </summary>
    public string ThruLength
    {
      get
      {
        return GetThruLength();
      }
      set
      {
        UserCalKit target = this;
        LocationInterceptionArgsImpl<string> args;
        Arguments arguments = Arguments.Empty;

        args = new LocationInterceptionArgsImpl<string>(target, arguments);
        args.Location = UserCalKit.AspectData.ThruLengthLocation;
        args.TypedBinding = UserCalKit.ThruLengthBinding.singleton;
        args.TypedValue = value;
        _notifyAspect.OnPropertySet(args);
      }
    }

    /// <summary>
    /// Handlers are stored on the current _notifyAspect, not on this object. If the aspect instance
    /// is replaced, handlers added earlier are no longer reached through this event.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      remove
      {
        _notifyAspect.PropertyChanged -= value;
      }
      add
      {
        _notifyAspect.PropertyChanged += value;
      }
    }

    /// <summary>
    /// The aspect must exist before any property is touched. That includes object initializers,
    /// which run after this constructor.
    /// </summary>
    public UserCalKit()
    {
      InitializeNotifyAspect();
    }

    /// <summary>
    /// Forwards a property name to the aspect. InitializeNotifyAspect hands this method to the
    /// aspect as its OnPropertyChangedMethod, so an override here changes the callback the aspect
    /// holds.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      _notifyAspect.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// The single read path for the kit, shared by the CalKit getter and CalKitBinding.GetValue.
    /// </summary>
    private ICalKit GetCalKit()
    {
      return _calKit;
    }

    /// <summary>
    /// Routes subscriptions made through the INotifyPropertyChanged interface to the public event,
    /// so both paths end on the same aspect instance.
    /// </summary>
    event PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        this.PropertyChanged += value;
      }
      remove
      {
        this.PropertyChanged -= value;
      }
    }

    /// <summary>
    /// As with the other Get methods, the property getter and the matching binding's GetValue both
    /// read through here, so the two always agree.
    /// </summary>
    private string GetC0()
    {
      return _c0;
    }

    private string GetC1()
    {
      return _c1;
    }

    private string GetC2()
    {
      return _c2;
    }

    private string GetC3()
    {
      return _c3;
    }

    /// <summary>
    /// Returns the stored text unchanged. It is null until a kit with an Open section is assigned
    /// or OpenLength is set.
    /// </summary>
    private string GetOpenLength()
    {
      return _openLength;
    }

    private string GetL0()
    {
      return _l0;
    }

    private string GetL1()
    {
      return _l1;
    }

    private string GetL2()
    {
      return _l2;
    }

    private string GetL3()
    {
      return _l3;
    }

    /// <summary>
    /// Read by both ShortLength and ShortLengthBinding.GetValue.
    /// </summary>
    private string GetShortLength()
    {
      return _shortLength;
    }

    private string GetLL0()
    {
      return _ll0;
    }

    private string GetLL1()
    {
      return _ll1;
    }

    private string GetLL2()
    {
      return _ll2;
    }

    private string GetLL3()
    {
      return _ll3;
    }

    private string GetShort1Length()
    {
      return _short1Length;
    }

    private string GetLLL0()
    {
      return _lll0;
    }

    private string GetLLL1()
    {
      return _lll1;
    }

    private string GetLLL2()
    {
      return _lll2;
    }

    private string GetLLL3()
    {
      return _lll3;
    }

    /// <summary>
    /// Read by both Short2Length and Short2LengthBinding.GetValue.
    /// </summary>
    private string GetShort2Length()
    {
      return _short2Length;
    }

    /// <summary>
    /// Returns null until a kit with WaveguideParams is assigned or CutoffFreq is set.
    /// </summary>
    private string GetCutoffFreq()
    {
      return _cutoffFreq;
    }

    private string GetThruLength()
    {
      return _thruLength;
    }

    /// <summary>
    /// The order of steps matters. The instance is cloned from the shared prototype, then given the
    /// callback, then initialized, so the callback is already in place when
    /// RuntimeInitializeInstance runs.
    /// </summary>
    private void InitializeNotifyAspect()
    {
      // Each object gets its own aspect instance, created from the single static prototype and
      // bound to this object through AdviceArgs.
      _notifyAspect = (NotifyPropertyChangedAttribute)UserCalKit.AspectData.NotifyAspect.CreateInstance(new AdviceArgs(this));
      // Hands the virtual OnPropertyChanged to the aspect as a delegate.
      _notifyAspect.OnPropertyChangedMethod = new Action<string>(OnPropertyChanged);
      _notifyAspect.RuntimeInitializeInstance();
    }

    /// <summary>
    /// Running this again creates a fresh aspect and overwrites _notifyAspect. Handlers attached to
    /// the previous instance stay with it and are not carried over.
    /// </summary>
    protected virtual void InitializeAspects()
    {
      InitializeNotifyAspect();
    }

    /// <summary>
    /// Holds metadata that is the same for every UserCalKit. The static constructor fills it once,
    /// before the first setter reads any of its fields.
    /// </summary>
    [DebuggerNonUserCode]
    internal sealed class AspectData
    {
      internal static System.Type TargetType;
      /// <summary>
      /// Prototype aspect. InitializeNotifyAspect creates each object's own instance from it.
      /// </summary>
      internal static readonly NotifyPropertyChangedAttribute NotifyAspect;
      internal static LocationInfo CalKitLocation;
      internal static LocationInfo C0Location;
      internal static LocationInfo C1Location;
      internal static LocationInfo C2Location;
      internal static LocationInfo C3Location;
      internal static LocationInfo OpenLengthLocation;
      internal static LocationInfo L0Location;
      internal static LocationInfo L1Location;
      internal static LocationInfo L2Location;
      internal static LocationInfo L3Location;
      internal static LocationInfo ShortLengthLocation;
      internal static LocationInfo LL0Location;
      internal static LocationInfo LL1Location;
      internal static LocationInfo LL2Location;
      internal static LocationInfo LL3Location;
      internal static LocationInfo Short1LengthLocation;
      internal static LocationInfo LLL0Location;
      internal static LocationInfo LLL1Location;
      internal static LocationInfo LLL2Location;
      internal static LocationInfo LLL3Location;
      internal static LocationInfo Short2LengthLocation;
      internal static LocationInfo CutoffFreqLocation;
      internal static LocationInfo ThruLengthLocation;

      static AspectData()
      {
        // The lookups find only public instance properties declared on UserCalKit itself.
        // Inherited properties and non-public members are not matched.
        const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public;
        TargetType = typeof(UserCalKit);
        // Properties are found by their string names. Renaming a property therefore requires
        // changing the matching string here, or the lookup returns null.
        CalKitLocation = new LocationInfo(typeof(UserCalKit).GetProperty("CalKit", flags));
        C0Location = new LocationInfo(typeof(UserCalKit).GetProperty("C0", flags));
        C1Location = new LocationInfo(typeof(UserCalKit).GetProperty("C1", flags));
        C2Location = new LocationInfo(typeof(UserCalKit).GetProperty("C2", flags));
        C3Location = new LocationInfo(typeof(UserCalKit).GetProperty("C3", flags));
        OpenLengthLocation = new LocationInfo(typeof(UserCalKit).GetProperty("OpenLength", flags));
        L0Location = new LocationInfo(typeof(UserCalKit).GetProperty("L0", flags));
        L1Location = new LocationInfo(typeof(UserCalKit).GetProperty("L1", flags));
        L2Location = new LocationInfo(typeof(UserCalKit).GetProperty("L2", flags));
        L3Location = new LocationInfo(typeof(UserCalKit).GetProperty("L3", flags));
        ShortLengthLocation = new LocationInfo(typeof(UserCalKit).GetProperty("ShortLength", flags));
        LL0Location = new LocationInfo(typeof(UserCalKit).GetProperty("LL0", flags));
        LL1Location = new LocationInfo(typeof(UserCalKit).GetProperty("LL1", flags));
        LL2Location = new LocationInfo(typeof(UserCalKit).GetProperty("LL2", flags));
        LL3Location = new LocationInfo(typeof(UserCalKit).GetProperty("LL3", flags));
        Short1LengthLocation = new LocationInfo(typeof(UserCalKit).GetProperty("Short1Length", flags));
        LLL0Location = new LocationInfo(typeof(UserCalKit).GetProperty("LLL0", flags));
        LLL1Location = new LocationInfo(typeof(UserCalKit).GetProperty("LLL1", flags));
        LLL2Location = new LocationInfo(typeof(UserCalKit).GetProperty("LLL2", flags));
        LLL3Location = new LocationInfo(typeof(UserCalKit).GetProperty("LLL3", flags));
        Short2LengthLocation = new LocationInfo(typeof(UserCalKit).GetProperty("Short2Length", flags));
        CutoffFreqLocation = new LocationInfo(typeof(UserCalKit).GetProperty("CutoffFreq", flags));
        ThruLengthLocation = new LocationInfo(typeof(UserCalKit).GetProperty("ThruLength", flags));
        // The prototype aspect is created after all location metadata has been resolved.
        NotifyAspect = new NotifyPropertyChangedAttribute();
      }
    }

    /// <summary>
    /// Binding through which the aspect reads and writes CalKit. One shared singleton serves every
    /// UserCalKit, because the target object arrives as the instance argument.
    /// </summary>
    private sealed class CalKitBinding : LocationBinding<ICalKit>
    {
      [DebuggerNonUserCode]
      private CalKitBinding()
      {
      }

      /// <summary>
      /// One stateless instance is enough, since the object it acts on is always passed in. The
      /// private constructor keeps this the only instance.
      /// </summary>
      public static CalKitBinding singleton = new CalKitBinding();

      /// <summary>
      /// Casts the boxed instance back to UserCalKit and reads through GetCalKit. It throws an
      /// InvalidCastException if given any other type.
      /// </summary>
      public override ICalKit GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetCalKit();
      }

      /// <summary>
      /// Stores the kit, then refreshes the text properties from each section that is present. The
      /// kit must be non-null, because its sections are read immediately after it is stored.
      /// </summary>
      public override void SetValue(ref object instance, Arguments index, ICalKit value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        ICalKit newValue = value;
        // Stored before any section is read, so GetCalKit already returns the new kit while the
        // nested setters run.
        target._calKit = newValue;

        // When the kit has no Open section, C0 to C3 and OpenLength keep their earlier text
        // instead of being cleared. The same holds for every later section check.
        if (target._calKit.Open != null)
        {
          // Assigned through the public setter rather than _c0. The value therefore passes through
          // the aspect and C0Binding exactly as a direct C0 assignment would.
          target.C0 = TmUtilities.Format(target._calKit.Open.Capacitance0, TerminatorType.F);
          target.C1 = TmUtilities.Format(target._calKit.Open.Capacitance1, TerminatorType.F);
          target.C2 = TmUtilities.Format(target._calKit.Open.Capacitance2, TerminatorType.F);
          target.C3 = TmUtilities.Format(target._calKit.Open.Capacitance3, TerminatorType.F);
          // The length uses the PICO terminator, while the four capacitances above use F.
          target.OpenLength = TmUtilities.Format(target._calKit.Open.Length, TerminatorType.PICO);
        }

        // The Short section feeds L0 to L3, formatted with the H terminator, and ShortLength,
        // formatted with the PICO terminator.
        if (target._calKit.Short != null)
        {
          target.L0 = TmUtilities.Format(target._calKit.Short.Inductance0, TerminatorType.H);
          target.L1 = TmUtilities.Format(target._calKit.Short.Inductance1, TerminatorType.H);
          target.L2 = TmUtilities.Format(target._calKit.Short.Inductance2, TerminatorType.H);
          target.L3 = TmUtilities.Format(target._calKit.Short.Inductance3, TerminatorType.H);
          target.ShortLength = TmUtilities.Format(target._calKit.Short.Length, TerminatorType.PICO);
        }

        // The Short1 section feeds the LL-prefixed properties and Short1Length.
        if (target._calKit.Short1 != null)
        {
          target.LL0 = TmUtilities.Format(target._calKit.Short1.Inductance0, TerminatorType.H);
          target.LL1 = TmUtilities.Format(target._calKit.Short1.Inductance1, TerminatorType.H);
          target.LL2 = TmUtilities.Format(target._calKit.Short1.Inductance2, TerminatorType.H);
          target.LL3 = TmUtilities.Format(target._calKit.Short1.Inductance3, TerminatorType.H);
          target.Short1Length = TmUtilities.Format(target._calKit.Short1.Length, TerminatorType.PICO);
        }

        // The Short2 section feeds the LLL-prefixed properties and Short2Length.
        if (target._calKit.Short2 != null)
        {
          target.LLL0 = TmUtilities.Format(target._calKit.Short2.Inductance0, TerminatorType.H);
          target.LLL1 = TmUtilities.Format(target._calKit.Short2.Inductance1, TerminatorType.H);
          target.LLL2 = TmUtilities.Format(target._calKit.Short2.Inductance2, TerminatorType.H);
          target.LLL3 = TmUtilities.Format(target._calKit.Short2.Inductance3, TerminatorType.H);
          target.Short2Length = TmUtilities.Format(target._calKit.Short2.Length, TerminatorType.PICO);
        }

        // A single value, so there is no block. CutoffFreq changes only when the kit has waveguide
        // parameters.
        if (target._calKit.WaveguideParams != null)
          target.CutoffFreq = TmUtilities.Format(target._calKit.WaveguideParams.CutOffFreq, TerminatorType.NONE);

        // The Thru section contributes only its length. This is the last refresh step.
        if (target._calKit.Thru != null)
          target.ThruLength = TmUtilities.Format(target._calKit.Thru.Length, TerminatorType.PICO);
      }
    }

    /// <summary>
    /// Binding for C0. SetValue only stores the text: no parsing or validation happens, and nothing
    /// is written back to the kit.
    /// </summary>
    private sealed class C0Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private C0Binding()
      {
      }

      /// <summary>
      /// Shared stateless instance, passed by every C0 setter call as TypedBinding.
      /// </summary>
      public static C0Binding singleton = new C0Binding();

      /// <summary>
      /// Writes straight to _c0. Calling C0 from here would enter the aspect again, so the field is
      /// used instead.
      /// </summary>
      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._c0 = newValue;
      }

      /// <summary>
      /// Reads through GetC0, the same path the property getter uses.
      /// </summary>
      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetC0();
      }
    }

    /// <summary>
    /// Binding for C1. It stores text only, like C0Binding.
    /// </summary>
    private sealed class C1Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private C1Binding()
      {
      }

      public static C1Binding singleton = new C1Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._c1 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetC1();
      }
    }

    /// <summary>
    /// Binding for C2. It stores text only.
    /// </summary>
    private sealed class C2Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private C2Binding()
      {
      }

      public static C2Binding singleton = new C2Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._c2 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetC2();
      }
    }

    /// <summary>
    /// Binding for C3. It stores text only.
    /// </summary>
    private sealed class C3Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private C3Binding()
      {
      }

      public static C3Binding singleton = new C3Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._c3 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetC3();
      }
    }

    /// <summary>
    /// Binding for OpenLength. Declaring GetValue before SetValue has no effect on behavior.
    /// </summary>
    private sealed class OpenLengthBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private OpenLengthBinding()
      {
      }

      public static OpenLengthBinding singleton = new OpenLengthBinding();

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetOpenLength();
      }

      /// <summary>
      /// Writes _openLength directly, bypassing the aspect.
      /// </summary>
      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._openLength = newValue;
      }
    }

    /// <summary>
    /// Binding for L0. It stores text only.
    /// </summary>
    private sealed class L0Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private L0Binding()
      {
      }

      public static L0Binding singleton = new L0Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._l0 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetL0();
      }
    }

    /// <summary>
    /// Binding for L1.
    /// </summary>
    private sealed class L1Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private L1Binding()
      {
      }

      public static L1Binding singleton = new L1Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._l1 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetL1();
      }
    }

    /// <summary>
    /// Binding for L2.
    /// </summary>
    private sealed class L2Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private L2Binding()
      {
      }

      public static L2Binding singleton = new L2Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._l2 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetL2();
      }
    }

    /// <summary>
    /// Binding for L3.
    /// </summary>
    private sealed class L3Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private L3Binding()
      {
      }

      public static L3Binding singleton = new L3Binding();

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetL3();
      }

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._l3 = newValue;
      }
    }

    /// <summary>
    /// Binding for ShortLength.
    /// </summary>
    private sealed class ShortLengthBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private ShortLengthBinding()
      {
      }

      public static ShortLengthBinding singleton = new ShortLengthBinding();

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetShortLength();
      }

      /// <summary>
      /// Writes _shortLength directly.
      /// </summary>
      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._shortLength = newValue;
      }
    }

    /// <summary>
    /// Binding for LL0, the first Short1 inductance text.
    /// </summary>
    private sealed class LL0Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LL0Binding()
      {
      }

      public static LL0Binding singleton = new LL0Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._ll0 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLL0();
      }
    }

    /// <summary>
    /// Binding for LL1.
    /// </summary>
    private sealed class LL1Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LL1Binding()
      {
      }

      public static LL1Binding singleton = new LL1Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._ll1 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLL1();
      }
    }

    /// <summary>
    /// Binding for LL2.
    /// </summary>
    private sealed class LL2Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LL2Binding()
      {
      }

      public static LL2Binding singleton = new LL2Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._ll2 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLL2();
      }
    }

    /// <summary>
    /// Binding for LL3.
    /// </summary>
    private sealed class LL3Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LL3Binding()
      {
      }

      public static LL3Binding singleton = new LL3Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._ll3 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLL3();
      }
    }

    /// <summary>
    /// Binding for Short1Length.
    /// </summary>
    private sealed class Short1LengthBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private Short1LengthBinding()
      {
      }

      public static Short1LengthBinding singleton = new Short1LengthBinding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._short1Length = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetShort1Length();
      }
    }

    /// <summary>
    /// Binding for LLL0, the first Short2 inductance text.
    /// </summary>
    private sealed class LLL0Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LLL0Binding()
      {
      }

      public static LLL0Binding singleton = new LLL0Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._lll0 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLLL0();
      }
    }

    /// <summary>
    /// Binding for LLL1.
    /// </summary>
    private sealed class LLL1Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LLL1Binding()
      {
      }

      public static LLL1Binding singleton = new LLL1Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._lll1 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLLL1();
      }
    }

    /// <summary>
    /// Binding for LLL2.
    /// </summary>
    private sealed class LLL2Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LLL2Binding()
      {
      }

      public static LLL2Binding singleton = new LLL2Binding();

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLLL2();
      }

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._lll2 = newValue;
      }
    }

    /// <summary>
    /// Binding for LLL3.
    /// </summary>
    private sealed class LLL3Binding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private LLL3Binding()
      {
      }

      public static LLL3Binding singleton = new LLL3Binding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._lll3 = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetLLL3();
      }
    }

    /// <summary>
    /// Binding for Short2Length.
    /// </summary>
    private sealed class Short2LengthBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private Short2LengthBinding()
      {
      }

      public static Short2LengthBinding singleton = new Short2LengthBinding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        target._short2Length = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetShort2Length();
      }
    }

    /// <summary>
    /// Binding for CutoffFreq. It stores text only and never changes WaveguideParams.
    /// </summary>
    private sealed class CutoffFreqBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private CutoffFreqBinding()
      {
      }

      public static CutoffFreqBinding singleton = new CutoffFreqBinding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        // Writes _cutoffFreq directly, bypassing the aspect.
        target._cutoffFreq = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetCutoffFreq();
      }
    }

    /// <summary>
    /// Binding for ThruLength, the last of the per-property bindings. It stores text only.
    /// </summary>
    private sealed class ThruLengthBinding : LocationBinding<string>
    {
      [DebuggerNonUserCode]
      private ThruLengthBinding()
      {
      }

      public static ThruLengthBinding singleton = new ThruLengthBinding();

      public override void SetValue(ref object instance, Arguments index, string value, object aspectArgs)
      {
        UserCalKit target = (UserCalKit)instance;
        string newValue = value;
        // Writes _thruLength directly. The kit's Thru section is left unchanged.
        target._thruLength = newValue;
      }

      public override string GetValue(ref object instance, Arguments index, object aspectArgs)
      {
        return ((UserCalKit)instance).GetThruLength();
      }
    }
  }
}
