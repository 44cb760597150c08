/*
 * Shows one theme as a shop item and handles its button. Setup stores the theme and whether it is
 * free, then draws it. The unlock state is read again from PrefsCenter on every check and is not
 * cached here. So after coins or unlocks change, Refresh must be called to redraw the price and
 * the lock sign.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class UITheme : MonoBehaviour
    {
        public class Factory : Factory<UITheme> { }

        [SerializeField, Tooltip("Text with the theme's name")]
        Text txtName;
        [SerializeField, Tooltip("Text with the theme's price, shown while it is locked")]
        Text txtPrice;
        [SerializeField, Tooltip("Lock sign, shown while the theme is locked")]
        GameObject lockSign;

        [Inject] SignalThemeBuy signalBuy;
        [Inject] SignalThemeSelect signalSelect;

        ThemesController.Theme theme;
        bool isFree;

        public bool IsThemeUnlock
        {
            get { return this.isFree || PrefsCenter.IsThemeUnlocked(this.theme.Name); }
        }
        public bool CanAfford
        {
            get { return PrefsCenter.CoinsCount >= this.theme.Price; }
        }

        public void Setup(ThemesController.Theme theme, bool isFree)
        {
            this.theme = theme;
            this.isFree = isFree;

            Refresh();
        }

        public void Refresh()
        {
            this.txtName.text = this.theme.Name;
            // An unlocked theme shows an empty price. A locked theme priced 50 shows "50".
            this.txtPrice.text = IsThemeUnlock ? string.Empty : string.Empty + this.theme.Price;
            this.lockSign.SetActive(!IsThemeUnlock);
        }

        // Button OnClick: buys a locked theme if there are coins enough, selects an unlocked one
        public void BtnTheme()
        {
            if (!IsThemeUnlock && CanAfford)
            {
                PrefsCenter.CoinsCount -= this.theme.Price;
                PrefsCenter.UnlockTheme(this.theme.Name);
                this.signalBuy.Fire();
            }

            // This is checked again after the purchase above, so a click that buys a theme also
            // selects it.
            if (IsThemeUnlock)
            {
                this.signalSelect.Fire(this.theme.Name);
            }
        }
    }
}
