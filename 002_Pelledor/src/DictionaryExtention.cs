/*
 * Adds each key/value pair from a sequence to a dictionary in order and throws ArgumentException
 * at the first key already present, so pairs added before that point stay in the dictionary.
 */
using System;
using System.Collections.Generic;

namespace Pelledor
{
    public static class DictionaryExtention
    {
        #region Public Methods

        public static void AddRange<T, U>(
          this IDictionary<T, U> D,
          IEnumerable<KeyValuePair<T, U>> V)
        {
            foreach (KeyValuePair<T, U> keyValuePair in V)
            {
                if (D.ContainsKey(keyValuePair.Key))
                    throw new ArgumentException("An item with the same key has already been added.");
                D.Add(keyValuePair);
            }
        }
        #endregion Public Methods
    }
}
