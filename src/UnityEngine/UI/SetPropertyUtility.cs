/*
 * Assign a new value through a ref parameter only when it differs from the current one, and return
 * true exactly when the write happened.
 */
namespace UnityEngine.UI
{
    internal static class SetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            if ((((currentValue.r == newValue.r) && (currentValue.g == newValue.g)) && (currentValue.b == newValue.b)) && (currentValue.a == newValue.a))
            {
                return false;
            }
            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T: struct
        {
            if (currentValue.Equals(newValue))
            {
                return false;
            }
            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T: class
        {
            // Two nulls count as equal, and a null current value with a non-null new value always
            // counts as a change. Otherwise the current object's Equals decides.
            if (((currentValue == null) && (newValue == null)) || ((currentValue != null) && currentValue.Equals(newValue)))
            {
                return false;
            }
            currentValue = newValue;
            return true;
        }
    }
}
