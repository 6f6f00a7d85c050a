/*
 * Builds a rectangle path of the given size whose top and bottom edges each curve inward around
 * the centre.
 */
using System;
using Microsoft.Maui.Controls.Shapes;

namespace Lanrovo.Mobile.Utilities;

public static class TalvabexGeometryHelper
{
	public static Geometry CreateNotchedPath(double widthConstraint, double heightConstraint)
	{
		var fullbleedWidthConstrainst = widthConstraint;
		var fullbleedHeightConstrainst = heightConstraint;

		// For a width of 1000, curveWidth is about 163.8 and the depth is about 99.3, so the curve
		// spans x≈418.1 to x≈581.9.
		var curveWidth = fullbleedWidthConstrainst * 0.16381201;
		var curveHeight = curveWidth / 1.65;
		var halfWidth = fullbleedWidthConstrainst / 2;
		var halfCurveWidth = curveWidth / 2;
		var s1x = halfWidth - halfCurveWidth;
		var s2x = s1x + curveWidth;

		// Invariant formatting keeps "." as the decimal separator, so the path parser reads the
		// numbers correctly in any culture.
		var geometryString = FormattableString.Invariant($"M 0,0 L {s1x},0 S {halfWidth},{curveHeight} {s2x},0 L {fullbleedWidthConstrainst},0 V {fullbleedHeightConstrainst} L {s2x}, {fullbleedHeightConstrainst} S {halfWidth},{fullbleedHeightConstrainst - curveHeight} {s1x},{fullbleedHeightConstrainst} L 0,{fullbleedHeightConstrainst} V 0");
		return (Geometry)new PathGeometryConverter().ConvertFromInvariantString(geometryString);
	}
}
