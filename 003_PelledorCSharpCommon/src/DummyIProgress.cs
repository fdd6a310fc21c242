/*
 * No-op IProgress: OnProcessDone does nothing, Value and Max always read 0, and their setters
 * discard whatever is assigned.
 */
using System;

namespace Pelledor.CSharpCommon
{
    public class DummyIProgress : IProgress
    {
        public void OnProcessDone()
        {
            // Do nothing!
        }

        public int Value
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int Max
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
    }
}
