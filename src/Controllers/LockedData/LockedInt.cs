/*
 * Keeps an int in memory as a string shifted by DataManager.RandomInt and shifts it back on read.
 * With an offset of 50, setting 7 stores "57" and reading returns 7.
 */
using Controllers.MainManagers;

namespace Controllers.LockedData
{
    public class LockedInt
    {
        private string _value;

        public int Value
        {
            get
            {
                // An unset value is written as the bare offset, which stands for zero, and reads
                // as 0.
                if (string.IsNullOrEmpty(_value))
                {
                    _value = DataManager.RandomInt.ToString();
                    return 0;
                }
                else
                {
                    return int.Parse(_value) - DataManager.RandomInt;
                }
            }

            set
            {
                _value = (value + DataManager.RandomInt).ToString();
            }
        }
    }
}
