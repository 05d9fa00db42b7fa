// Stand-in for FairyGUI's UIPackage, UIConfig, FontManager and UIContentScaler (packages are recorded by name; no art is loaded).
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>A UI package, known by the last part of the path it was added from.</summary>
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();

        /// <summary>The strings source last set (a translation XML).</summary>
        public static XML stringsSource { get; private set; }

        public static UIPackage AddPackage(string assetPath)
        {
            string packageName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            UIPackage package;
            if (!_packages.TryGetValue(packageName, out package))
            {
                package = new UIPackage();
                _packages.Add(packageName, package);
            }
            return package;
        }

        public static void RemovePackage(string packageName)
        {
            _packages.Remove(packageName);
        }

        public static UIPackage GetByName(string packageName)
        {
            UIPackage package;
            _packages.TryGetValue(packageName, out package);
            return package;
        }

        /// <summary>Creates a component of the package; null (with an error) when the package was not added.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            if (!_packages.ContainsKey(pkgName))
            {
                Debug.LogError("FairyGUI: package not found: " + pkgName);
                return null;
            }
            GComponent component = new GComponent();
            component.name = resName;
            return component;
        }

        /// <summary>Sets the translation XML (&lt;string name="key"&gt;text&lt;/string&gt; entries) used for package texts.</summary>
        public static void SetStringsSource(XML source)
        {
            stringsSource = source;
        }
    }

    /// <summary>Global UI settings.</summary>
    public static class UIConfig
    {
        public static string defaultFont = string.Empty;
        public static AudioClip buttonSound;
    }

    /// <summary>A font known by name.</summary>
    public class BaseFont
    {
        public string name;
    }

    /// <summary>Fonts by name and alias.</summary>
    public static class FontManager
    {
        private static readonly Dictionary<string, BaseFont> _fonts = new Dictionary<string, BaseFont>();

        public static void RegisterFont(BaseFont font, string alias = null)
        {
            _fonts[font.name] = font;
            if (alias != null)
            {
                _fonts[alias] = font;
            }
        }

        /// <summary>The font of that name or alias; a font of that name is made on first ask.</summary>
        public static BaseFont GetFont(string name)
        {
            BaseFont font;
            if (!_fonts.TryGetValue(name, out font))
            {
                font = new BaseFont();
                font.name = name;
                _fonts.Add(name, font);
            }
            return font;
        }
    }

    /// <summary>Holder of the screen match mode used by GRoot.SetContentScaleFactor.</summary>
    public static class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchHeight
        }
    }
}
