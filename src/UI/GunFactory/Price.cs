/*
 * Immutable amount paired with a currency, Metal or Gems. CurrencyName gives each currency's
 * display name and throws for any other value.
 */
using System;

namespace UI.GunFactory {
	public class Price {
		public enum Type {
			Metal,
			Gems,
		}

		public const string MetalName = "Metal";
		public const string GemsName = "Gems";

		public Price(int value, Type type) {
			Value = value;
			Currency = type;
		}

		public static string CurrencyName(Type currency) {
			switch(currency) {
				case Type.Metal:
					return MetalName;
				case Type.Gems:
					return GemsName;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public int Value { get; private set; }
		public Type Currency { get; private set; }
	}
}
