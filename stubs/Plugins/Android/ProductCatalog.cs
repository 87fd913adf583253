// Stand-in for the store console's product list of the app: ProductCatalog.csv shipped beside the plug-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace jp.dratara.plugin
{
	internal static class ProductCatalog
	{
		internal class Product
		{
			public string productId;
			public string title;
			public string price;
			public string currency;
			public string priceLabel;
		}

		internal static string FilePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Android", "ProductCatalog.csv"); }
		}

		// One product a line after the header: ProductID,Title,Price,Currency,PriceLabel.
		internal static Dictionary<string, Product> Load()
		{
			Dictionary<string, Product> products = new Dictionary<string, Product>();
			if (!File.Exists(FilePath)) {
				return products;
			}
			string[] lines = File.ReadAllLines(FilePath);
			for (int i = 1; i < lines.Length; i++) {
				string[] cells = lines[i].Split(',');
				if (cells.Length < 5) {
					continue;
				}
				Product p = new Product();
				p.productId = cells[0].Trim();
				p.title = cells[1].Trim();
				p.price = cells[2].Trim();
				p.currency = cells[3].Trim();
				p.priceLabel = cells[4].Trim();
				products[p.productId] = p;
			}
			return products;
		}
	}
}
