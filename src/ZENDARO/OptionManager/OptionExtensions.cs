using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OpenNETCF;

namespace OptionManager
{
    /// <summary>
    /// Provides some extension method to AvailableOptions
    /// </summary>
    public static class OptionExtensions
    {
        /// <summary>
        /// Rebuilds the words from scratch out of the installed options. A later option in
        /// enumeration order can clear an earlier one through its OnConditionMask, so with two
        /// frequencies installed the later one wins.
        /// </summary>
        public static void ToUInt64Array(this IAvailableOptions value, ulong[] array)
        {
            //clear the currently installed options
            ClearAll(array);

            foreach (var option in value)
            {
                if (option.IsInstalled)
                {
                    //set the bit patten for this option
                    SetOn(array, option);
                }

            }
        }

        /// <summary>
        /// This version of the ToUInt64Array only sets the options that can be applied based upon what is installed
        /// </summary>
        /// <param name="value"></param>
        /// <param name="array"></param>
        /// <param name="lastSetOption"></param>
        public static void ToUInt64Array(this IAvailableOptions value, ulong[] array, IOption lastSetOption)
        {
            //clear the currently installed options
            ClearAll(array);

            // Applying lastSetOption last lets its OnConditionMask clear conflicting options set
            // before it. It must not be null, and if it is not installed it is left out.
            foreach (var option in value)
            {
                if (option.IsInstalled && option != lastSetOption)
                {
                    SetOn(array, option);
                }
            }

            if (lastSetOption.IsInstalled)
            {
                SetOn(array, lastSetOption);
            }
        }

        /// <summary>
        /// Only options in this list are updated. IsInstalled is shared with every other model list
        /// that holds the same instance.
        /// </summary>
        public static void ToAvailableOptions(this ulong[] array, IAvailableOptions options)
        {
            foreach (var option in options)
            {
                option.IsInstalled = IsOn(array, option);
            }
        }


        //convert the uint64 array to a string
        public static string ToValueString(this ulong[] val)
        {
            // Example: {1, 0, 256, 0} gives "1,0,256,0". An empty array throws
            // ArgumentOutOfRangeException when the trailing comma is removed.
            var sb = new StringBuilder();
            foreach (ulong u in val)
            {
                sb.Append(u);
                sb.Append(",");
            }
            
            //remove the trailing delimitter
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        //converts a delimnitted list of UInt64s to an array
        public static UInt64[] ToUInt64Array(this string source)
        {
            // The field count sets the array length. An empty or non-numeric field throws
            // FormatException.
            var list = source.Split(',').ToList();
            var array = new UInt64[list.Count];
            var i = 0;
            list.ForEach(s =>
                {
                    array[i] = Convert.ToUInt64(s);
                    i++;
                });
            return array;
        }

        // string helpers
        internal static TResult ToEnum<TResult>(this string source)
        {
            // The name match is case-sensitive. An unmatched name yields default(TResult) rather
            // than an exception.
            if (!typeof(TResult).IsEnum)
                throw new NotSupportedException("TResult must be an Enum");

            if (!Enum2.GetNames(typeof(TResult)).Contains(source))
                return default(TResult);

            return (TResult)Enum2.Parse(typeof(TResult), source);
        }

        /// <summary>
        /// This cannot set an option based upon another options state
        /// </summary>
        /// <param name="uint64Array"></param>
        /// <param name="option"></param>
        public static void SetOn(this UInt64[] uint64Array, IOption option)
        {
            //at this point we have a correct value for option on conditions
            //we can then move forward apply the OR on operation that will turn
            //on the selected opiton without disturbing the base model options
            //or other configured options

            //first apply an AND to the condition mask in order to clear
            //the current state of the option being manipulated
            if (option.OnConditionMask != null)
            {
                // Example: word 2 = 0x102 (714 and 440), turning on 720. ANDing with ModelOnMask
                // gives 0x100, and ORing in 0x4 gives 0x104.
                for (var i = 0; i < uint64Array.Length; i++)
                {
                    uint64Array[i] &= option.OnConditionMask[i];
                }
            }

            //next apply an or to the optin mask
            for (var i = 0; i < uint64Array.Length; i++)
            {
                uint64Array[i] |= option.OptionMask[i];
            }
        }

        public static void SetOff(this UInt64[] uint64Array, IOption option)
        {
            //Turning off an option is actually easier than turning one on
            //simply apply an AND operation to clear the option turn it off
            for (var i = 0; i < uint64Array.Length; i++)
            {
                // Example: turning off 714 from 0x102 leaves 0x100, then ModelOffMask ORs in 0x1,
                // giving 0x101 with 708 on.
                uint64Array[i] &= ~option.OptionMask[i];
            }

            //for some options you must apply an OR this is very rare 
            //in this case there will be an off condition mask
            if (option.OffConditionMask != null)
            {
                for (var i = 0; i < uint64Array.Length; i++)
                {
                    uint64Array[i] |= option.OffConditionMask[i];
                }
            }
        }

        public static void ClearAll(this UInt64[] uint64Array)
        {
            // defaultMask is indexed for every element, so an array longer than four throws
            // IndexOutOfRangeException.
            var defaultMask = new UInt64[] { 0L, 0L, 0L, 0L };
            //default the array to remove any set options
            for (var i = 0; i < uint64Array.Length; i++)
            {
                uint64Array[i] &= defaultMask[i];
            }
        }

        /// <summary>
        /// True if any one bit of the option's mask is set, not only when all are set.
        /// </summary>
        public static bool IsOn(this UInt64[] uint64Array, IOption option)
        {
            //take the mask and compare it against each element
            //in the supplied array
            var test = uint64Array.Where((t, i) => (t & option.OptionMask[i]) != 0);

            //the option is on if any of its bits are on
            return test.Any();
        }
    }
}
