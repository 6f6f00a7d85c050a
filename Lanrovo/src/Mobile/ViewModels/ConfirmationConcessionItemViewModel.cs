/*
 * Wraps one concession line from a purchase confirmation for display, turning its name, variant,
 * quantity and subtotal into ready-made strings. The item can be handed over through the
 * constructor, which copies it, or set directly through the notifying property. Every display
 * property reads the current item on each get, so nothing is cached.
 */
using System;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.ViewModels
{
    public class ConfirmationConcessionItemViewModel : TalvabexViewModel
    {
        /// <summary>
        /// Backing store for ConcessionItem; written only through the property setter so change
        /// notification fires.
        /// </summary>
        private ConcessionItem _concessionItem;

        public ConcessionItem ConcessionItem
        {
            get { return _concessionItem; }
            set
            {
                _concessionItem = value;
                // Only the ConcessionItem name is announced; the derived strings below are
                // recomputed whenever a binding reads them.
                RaisePropertyChanged(nameof(ConcessionItem));
            }
        }

        public string ProductName
        {
            get
            {
                // The variant name wins when present, e.g. variant "Large" gives "Large"; with an
                // empty variant the plain product name is shown.
                if (!string.IsNullOrEmpty(ConcessionItem.ProductVariantName))
                {
                    return ConcessionItem.ProductVariantName;
                }
                else
                {
                    return ConcessionItem.ProductName;
                }
            }
        }

        public string FormattedLineItem
        {
            get
            {
                // Quantity 2 and variant "Popcorn" give "Popcorn (2)".
                return $"{ConcessionItem.ProductVariantName} ({ConcessionItem.Quantity})";
            }
        }

        public string FormattedLineItemAlt
        {
            get
            {
                return $"{ConcessionItem.Quantity} {ConcessionItem.ProductVariantName}";
            }
        }

        public string ProductSubTotalFormatted
        {
            get
            {
                // "C" formats with the current culture's currency symbol and decimals.
                return ConcessionItem.ProductSubTotal.ToString("C");
            }
        }

        public bool ShowProductIngredient
        {
            // False when there is no item or the note is null, empty or only whitespace.
            get { return !string.IsNullOrWhiteSpace(ConcessionItem?.IngredientNote); }
        }

        public string ProductIngredient { get { return ConcessionItem?.IngredientNote?.Trim(); } }

        public ConfirmationConcessionItemViewModel()
        {
        }

        /// <summary>
        /// A list with no item template (the food order page) shows the line as "2 Popcorn".
        /// </summary>
        public override string ToString() => FormattedLineItemAlt;

        public ConfirmationConcessionItemViewModel(ConcessionItem item)
        {
            // Builds a fresh instance from five fields, so later reassigning properties on the
            // caller's item does not change this copy.
            this.ConcessionItem = new ConcessionItem
            {
                ProductName = item.ProductName,
                ProductVariantName = item.ProductVariantName,
                Quantity = item.Quantity,
                ConcessionItemImageUrl = item.ConcessionItemImageUrl,
                ProductSubTotal = item.ProductSubTotal,
            };
        }
    }
}
