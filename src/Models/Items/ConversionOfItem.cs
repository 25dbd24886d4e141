/*
 * Describes what an item turns into: the converter type that takes it, and each output item id
 * with its count.
 */
using System.Collections.Generic;

namespace Models.Items
{
    public class ConversionOfItem
    {
        public string ConverterType;
        public Dictionary<string, int> ConvertResult;
    }
}
