/*
 * Stores calibration coefficients keyed by error term, alongside a frequency sequence and a
 * timestamp, and exposes them through an indexer, a count and enumeration over the stored
 * coefficients. Clone rebuilds every coefficient and the frequency data into new lists, so the
 * copy's sequences are separate list objects from the source's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaGui.View {
  public class RFCalCoefficientCollection : IRFCalCoefficientCollection, IEnumerable<IRFCalCoefficient>, ICloneable {
    public RFCalCoefficientCollection() {
      _calCoeffColl = new Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient>();
    }

    public RFCalCoefficientCollection( IEnumerable<KeyValuePair<VnaEnum.ErrorTerms, IRFCalCoefficient>> calCoeffs ) {
      // The argument must really be a Dictionary of this type, or the cast throws
      // InvalidCastException; the dictionary is kept by reference, not copied.
      _calCoeffColl = (Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient>)calCoeffs;
    }

    public IEnumerable<double> Frequency { get; set; }
    public DateTime TimeStamp { get; set; }

    public IRFCalCoefficient this[VnaEnum.ErrorTerms key] {
      // An error term that is not stored throws KeyNotFoundException.
      get { return _calCoeffColl[key]; }
    }

    public IEnumerator<IRFCalCoefficient> GetEnumerator() {
      return _calCoeffColl.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public int Count {
      get { return _calCoeffColl.Count; }
    }

    public object Clone() {
      // With either one missing, the result is an empty collection with no frequency data and a
      // default timestamp.
      if( Frequency == null || _calCoeffColl == null ) {
        return new RFCalCoefficientCollection();
      }

      // This is only a capacity hint: a coefficient with more points than frequencies still copies
      // fully, because the lists grow.
      var sweepPointCount = Frequency.Count();

      var freqDeepCopy = new List<double>( sweepPointCount );

      var calCoeffCopy = new Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient>( _calCoeffColl.Count );

      foreach( var calCoeff in _calCoeffColl ) {

        // The copy is always an RFCalCoefficient, and its ErrorTerm comes from the dictionary key
        // rather than from the source coefficient's property.
        var refCalCoeef = new RFCalCoefficient { ErrorTerm = calCoeff.Key };

        // Create real and imaginary collection container
        var real = new List<float>( sweepPointCount );
        var imag = new List<float>( sweepPointCount );

        // Copy the data 
        _calCoeffColl[calCoeff.Key].Real.ToList().ForEach( real.Add );
        _calCoeffColl[calCoeff.Key].Imag.ToList().ForEach( imag.Add );

        // Copy collection over to the new object
        refCalCoeef.Real = real;
        refCalCoeef.Imag = imag;

        calCoeffCopy.Add( calCoeff.Key, refCalCoeef );
      }

      // Copy the frequency point collection
      Frequency.ToList().ForEach( freqDeepCopy.Add );

      // Passing a Dictionary here satisfies the constructor's cast.
      return new RFCalCoefficientCollection( calCoeffCopy ) {
                                                              Frequency = freqDeepCopy,
                                                              TimeStamp = TimeStamp
                                                            };
    }

    #region Private Fields

    private readonly IDictionary<VnaEnum.ErrorTerms, IRFCalCoefficient> _calCoeffColl;

    #endregion
  }
}
