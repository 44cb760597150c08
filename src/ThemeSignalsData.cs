/*
 * Zenject signals for buying a theme, with no payload, and selecting a theme, carrying a string.
 */
using Zenject;

namespace QuickGolf
{
	public class SignalThemeBuy : Signal<SignalThemeBuy> { }

	public class SignalThemeSelect : Signal<string, SignalThemeSelect> { }
}
