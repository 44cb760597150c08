/*
 * Applies the chosen theme to the scene by setting the background sprite and the ball's material.
 * Initialize applies the saved theme, then listens for theme selections. Each selection is saved
 * as the current theme and applied at once, and Dispose stops listening. A name that matches no
 * theme falls back to the first theme.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class ThemesController : IInitializable, ITickable, IDisposable
    {
        [Serializable]
        public class Theme
        {
            [SerializeField, Tooltip("Theme name, unique: it is saved as the current theme")]
            string name;
            [SerializeField, Tooltip("Price in coins")]
            int price;
            [SerializeField, Tooltip("Background sprite of this theme")]
            Sprite background;
            [SerializeField, Tooltip("Ball material of this theme")]
            Material ballMaterial;

            public string Name
            {
                get { return this.name; }
            }
            public int Price
            {
                get { return this.price; }
            }
            public Sprite Background
            {
                get { return this.background; }
            }
            public Material BallMaterial
            {
                get { return this.ballMaterial; }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Themes in shop order, the first one is free")]
            Theme[] themes;

            public Theme[] Themes
            {
                get { return this.themes; }
            }
        }

        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Scene background")]
            SpriteRenderer background;

            public SpriteRenderer Background
            {
                get { return this.background; }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;
        readonly Ball ball;
        readonly SignalThemeSelect signalSelect;

        public ThemesController(Settings settings, SceneObjSettings scSettings, Ball ball, SignalThemeSelect signalSelect)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.ball = ball;
            this.signalSelect = signalSelect;
        }

        public void Initialize()
        {
            Apply(FindTheme(PrefsCenter.CurrentTheme));

            // Listening starts after the first Apply, so the saved theme is already shown before
            // any selection arrives.
            this.signalSelect.Listen(SelectTheme);
        }

        public void Tick()
        {

        }

        public void Dispose()
        {
            this.signalSelect.Unlisten(SelectTheme);
        }

        void SelectTheme(string themeName)
        {
            // Saved before applying, so an unknown name is stored as sent while the scene shows
            // the first theme.
            PrefsCenter.CurrentTheme = themeName;
            Apply(FindTheme(themeName));
        }

        // the theme with that name, else the first one
        Theme FindTheme(string themeName)
        {
            foreach (Theme theme in this.settings.Themes)
            {
                // Strings compare with ordinal, case-sensitive equality; if names are duplicated,
                // the first in array order wins.
                if (theme.Name == themeName)
                {
                    return theme;
                }
            }
            // An empty Themes array makes this throw IndexOutOfRangeException, so at least one
            // theme must be configured.
            return this.settings.Themes[0];
        }

        void Apply(Theme theme)
        {
            this.scSettings.Background.sprite = theme.Background;
            this.ball.MeshRen.material = theme.BallMaterial;
        }
    }
}
