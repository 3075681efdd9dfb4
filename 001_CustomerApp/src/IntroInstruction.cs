/*
 * Plain data holder with three publicly settable string properties and an integer step, and no
 * validation or behaviour beyond storage.
 */
using System;

namespace CustomerApp
{
    public class IntroInstruction
    {
        public String HeaderText
        {
            get;
            set;
        }
        public String SubText
        {
            get;
            set;
        }
        public String Image1
        {
            get;
            set;
        }
        public int Step
        {
            get;
            set;
        }

        /// <summary>
        /// The empty constructor leaves every string property null and Step zero until a caller
        /// sets them.
        /// </summary>
        public IntroInstruction()
        {
        }
    }
}
