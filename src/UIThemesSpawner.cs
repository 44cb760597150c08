/*
 * Fills the theme shop once Zenject calls Initialize on startup. For each theme in
 * ThemesController.Settings, in order, it creates a UITheme through the factory, names it and
 * places it under the configured parent. Items are stacked downward, Spacing apart, and each one
 * is added to MenuHandler's MenuThemes list. Only the first theme in the list is set up as free,
 * so it counts as unlocked whatever PrefsCenter holds.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class UIThemesSpawner : IInitializable
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Prefab of a shop item, holds UITheme")]
            GameObject themePrefab;
            [SerializeField, Tooltip("Parent of the shop items")]
            Transform themesParent;

            public GameObject ThemePrefab
            {
                get { return this.themePrefab; }
            }
            public Transform ThemesParent
            {
                get { return this.themesParent; }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Vertical distance between the shop items")]
            float spacing;

            public float Spacing
            {
                get { return this.spacing; }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;
        readonly UITheme.Factory themeFactory;
        readonly ThemesController.Settings themesSettings;
        readonly MenuHandler menuHandler;

        public UIThemesSpawner(Settings settings, SceneObjSettings scSettings, UITheme.Factory themeFactory,
            ThemesController.Settings themesSettings, MenuHandler menuHandler)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.themeFactory = themeFactory;
            this.themesSettings = themesSettings;
            this.menuHandler = menuHandler;
        }

        public void Initialize()
        {
            ThemesController.Theme[] themes = this.themesSettings.Themes;

            for (int i = 0; i < themes.Length; i++)
            {
                UITheme item = this.themeFactory.Create();
                item.name = "Theme_" + themes[i].Name;
                // Assigning transform.parent keeps the world position, so the item is placed
                // inside the parent only by the localPosition set next.
                item.transform.parent = this.scSettings.ThemesParent;
                // Item i goes Spacing times i below the parent's origin. With Spacing 1.5, items
                // sit at local y 0, -1.5, -3 and so on.
                item.transform.localPosition = new Vector3(0f, -i * this.settings.Spacing, 0f);
                item.Setup(themes[i], i == 0);

                this.menuHandler.MenuThemes.Add(item);
            }
        }
    }
}
