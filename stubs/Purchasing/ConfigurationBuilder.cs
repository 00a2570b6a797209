// Stand-in for Unity Purchasing's ConfigurationBuilder: collects the products the game sells.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder(StandardPurchasingModule module)
        {
            this.module = module;
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder(module);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The type is dropped here, unlike Unity, whose definitions keep it.
            products.Add(new ProductDefinition { id = id, storeSpecificId = id });
            return this;
        }
    }
}
