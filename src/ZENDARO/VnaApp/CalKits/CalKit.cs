/*
 * Bundles one connector's calibration standards and their descriptive fields, so callers can ask
 * for each standard by role instead of by dictionary key. The models arrive together in one
 * dictionary keyed by model type. Each typed property looks up one key and casts the stored model
 * to the interface for that role. The waveguide parameters are optional and are set only by the
 * five-argument constructor.
 */
using System.Collections.Generic;

namespace ZENDARO.VnaApp.CalKits
{
  internal class CalKit: ICalKit
  {
    #region FIELDS

    /// <summary>
    /// Keyed by standard role. A role that is absent makes its property return null rather than
    /// throw, so a kit may hold any subset of standards.
    /// </summary>
    private readonly IDictionary<CalKitConst.ModelType, ICalModel> _calModels;
    /// <summary>
    /// Assigned only by the five-argument constructor, so it stays null for kits built with the
    /// four-argument one.
    /// </summary>
    private readonly IWaveGuideParams _waveguideParams;

    /// <summary>
    /// Starts as an empty string so Label never reads null before a constructor assigns it.
    /// </summary>
    private string _label = "";
    private string _serialNumber = "123456";
    private string _modelStr = "123456";

    #endregion FIELDS

    #region CONSTRUCTORS

    /// <summary>
    /// Stores the caller's dictionary as it is; no copy is made here.
    /// </summary>
    public CalKit(CalKitConst.ConnectorId id, ZENDARO.VnaApp.VnaEnum.ConnectorSex s, string label,
                  IDictionary<CalKitConst.ModelType, ICalModel> calModels)
    {
      Id = id;
      Sex = s;
      Label = label;
      _calModels = calModels;
    }

    public CalKit(CalKitConst.ConnectorId id, ZENDARO.VnaApp.VnaEnum.ConnectorSex s, string label,
                  IDictionary<CalKitConst.ModelType, ICalModel> calModels, IWaveGuideParams waveguideParams)
    {
      Id = id;
      Sex = s;
      Label = label;
      _calModels = calModels;
      _waveguideParams = waveguideParams;
    }

    #endregion CONSTRUCTORS

    #region ICalKit Members

    #region PROPERTIES

    public string Label
    {
      get { return _label; }
      set { _label = value; }
    }

    public string SerialNumber
    {
      get { return _serialNumber; }
      set { _serialNumber = value; }
    }

    public string ModelStr
    {
      get { return _modelStr; }
      set { _modelStr = value; }
    }

    public CalKitConst.ConnectorId Id { get; set; }

    /// <summary>
    /// Has a private setter, so the connector sex is fixed once a constructor runs.
    /// </summary>
    public ZENDARO.VnaApp.VnaEnum.ConnectorSex Sex { get; private set; }

    public IOpenModel Open
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Open))
        {
          return null;
        }
        // The cast throws InvalidCastException if the entry under Open does not implement
        // IOpenModel; the same holds for every role property below.
        return (IOpenModel)_calModels[CalKitConst.ModelType.Open];
      }
    }

    public IShortModel Short
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Short))
        {
          return null;
        }
        return (IShortModel)_calModels[CalKitConst.ModelType.Short];
      }
    }

    public ILoadModel Load
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Load))
        {
          return null;
        }
        return (ILoadModel)_calModels[CalKitConst.ModelType.Load];
      }
    }

    /// <summary>
    /// Short1, Short2 and Short3 each read their own key and return the same interface as Short.
    /// </summary>
    public IShortModel Short1
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Short1))
        {
          return null;
        }
        return (IShortModel)_calModels[CalKitConst.ModelType.Short1];
      }
    }

    public IShortModel Short2
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Short2))
        {
          return null;
        }
        return (IShortModel)_calModels[CalKitConst.ModelType.Short2];
      }
    }

    public IShortModel Short3
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Short3))
        {
          return null;
        }
        return (IShortModel)_calModels[CalKitConst.ModelType.Short3];
      }
    }

    public IThruRecipModel Thru
    {
      get
      {
        if (!_calModels.ContainsKey(CalKitConst.ModelType.Thru))
        {
          return null;
        }
        return (IThruRecipModel)_calModels[CalKitConst.ModelType.Thru];
      }
    }

    public IWaveGuideParams WaveguideParams
    {
      // Returns null when the kit was built without waveguide parameters.
      get { return _waveguideParams; }
    }

    #endregion PROPERTIES

    #endregion ICalKit Members
  }
  }
