/*
 * Builds display view models from a list of print attributes, ordered by DisplayOrder, and marks
 * certain named formats to be shown as images. Luxury lounger entries are left out of that list,
 * so a caller learns of them only through the separate check on the same input.
 */
using System.Collections.Generic;
using System.Linq;
using Lanrovo.Mobile.ViewModels;
using Lanrovo.Web.Umbraco.Mobile.ApiModels;

namespace Lanrovo.Mobile.Extensions
{
    public static class PrintAttributeExtensions
    {
        /// <summary>
        /// Names are matched exactly and case-sensitively, so "imax 2d" falls to the default branch
        /// and is shown as text, not an image.
        /// </summary>
        public static List<PrintTypeViewModel> ToPrintTypeViewModels(this List<PrintAttribute> printAttributes)
        {
            var printTypes = new List<PrintTypeViewModel>();
            // Items are produced in DisplayOrder, not input order.
            foreach (var printAttribute in printAttributes.OrderBy(x => x.DisplayOrder))
            {
                var printTypeViewModel = new PrintTypeViewModel();
                switch (printAttribute.DisplayName)
                {
                    // These formats are shown as images, picked by their display name.
                    case "Lanrovo XD" :
                    case "Dolby Atmos":
                    case "RealD 3D":
                    case "Ultra 3D":
                    case "Auro Sound":
                    case "D-BOX":
                    case "IMAX 2D":
                    case "IMAX 3D":
                    case "ScreenX":
					case "Camp Lanrovo":
						printTypeViewModel.ShowImage = true;
                        printTypeViewModel.PrintTypeValue = printAttribute.DisplayName;
                        break;
                    case "Digital Cinema":
                    case "35mm Film":
                        printTypeViewModel.ShowImage = false;
                        printTypeViewModel.PrintTypeValue = printAttribute.DisplayName;
                        break;
                    case "Luxury Lounger":
                        // Luxury loungers produce no item; HasLuxuryLoungers reports them
                        // separately.
                        continue;
                    // Any unlisted name still yields an item, shown as text rather than an image.
                    default:
                        printTypeViewModel.ShowImage = false;
                        printTypeViewModel.PrintTypeValue = printAttribute.DisplayName;
                        break;

                }
                // No de-duplication happens, so two attributes with the same name give two items.
                printTypes.Add(printTypeViewModel);
            }

            return printTypes;
        }

       
        /// <summary>
        /// Returns false for an empty list; a null list throws instead.
        /// </summary>
        public static bool HasLuxuryLoungers(this List<PrintAttribute> printAttributes)
        {
            return printAttributes.Where(x=>x.DisplayName == "Luxury Lounger").Any();
        }
    }
}
