/*
 * Holds shop contents as a map from a string key to a list of strings.
 */
using System.Collections.Generic;

namespace Controllers.Shop
{
    public class ShopDataModel
    {
        public Dictionary<string, List<string>> Items;
    }
}
