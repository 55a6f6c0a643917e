/*
 * Keeps one shared set of UI colours, exposed both as Color values and as ColorDrawable wrappers
 * for code that needs either form. Every property starts with a fixed default and reflects the
 * app's theme and colour resources only after Update has been called with a Context. Update gets
 * the text colour through ThemeColor, which reads a theme attribute, and the rest through
 * ResourceColor, which reads colour resources. ThemeColor falls back to the current text colour
 * when a theme value cannot be turned into a colour.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using AndroidX.Core.Content;

namespace TELMELIN.UI.Droid.Helpers.Colors
{

    public class ColorsObject
    {

        #region Attributes

        /// <summary>
        /// These defaults are what callers see until the first Update; the properties are
        /// read-only, so Update is the only way to change them.
        /// </summary>
        private Color _color_text = Color.Gray;
        public Color Color_Text { get => _color_text; }

        private Color _color_text_disabled = Color.Black;
        public Color Color_Text_Disabled { get => _color_text_disabled; }

        private Color _color_menuicon = Color.White;
        public Color Color_MenuIcon { get => _color_menuicon; }

        private Color _color_menuicon_disabled = Color.Gray;
        public Color Color_MenuIcon_Disabled { get => _color_menuicon_disabled; }

        private Color _colorselectionbackground = Color.Gray;
        public Color ColorSelectionBackground { get => _colorselectionbackground; }

        private ColorDrawable _mvxcolor_text = new ColorDrawable(Color.Gray);
        public ColorDrawable MvxColor_Text { get => _mvxcolor_text; }

        private ColorDrawable _mvxcolor_text_highlight = new ColorDrawable(Color.Black);
        public ColorDrawable MvxColor_Text_Highlight { get => _mvxcolor_text_highlight; }

        private ColorDrawable _mvxcolor_text_disabled = new ColorDrawable(Color.Black);
        public ColorDrawable MvxColor_Text_Disabled { get => _mvxcolor_text_disabled; }

        private ColorDrawable _mvxcolor_background = new ColorDrawable(Color.White);
        public ColorDrawable MvxColor_Background { get => _mvxcolor_background; }

        private ColorDrawable _mvxcolor_background_schema_modified = new ColorDrawable(Color.Pink);
        public ColorDrawable MvxColor_Background_SchemaModified { get => _mvxcolor_background_schema_modified; }

        #endregion


        #region Object Singleton

        private static ColorsObject instance = null;
        /// <summary>
        /// Created on first access, and the constructor is private, so colours set by one Update
        /// are seen by every caller of Instance.
        /// </summary>
        public static ColorsObject Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new ColorsObject();
                }
                return instance;
            }
        }

        private ColorsObject()
        {
        }

        #endregion


        /// <summary>
        /// The text colour is resolved first because its drawable is built from it, and because
        /// ThemeColor falls back to the previous text colour. Each drawable is a new object, so
        /// drawables fetched before this call keep their old colours.
        /// </summary>
        public void Update(Context context)
        {
            _color_text = ThemeColor(context, Android.Resource.Attribute.TextColor);
            _mvxcolor_text = new ColorDrawable(_color_text);
            _mvxcolor_text_highlight = new ColorDrawable(ResourceColor(context, Resource.Color.orange));
            _color_text_disabled = ResourceColor(context, Resource.Color.text_disabled);
            _mvxcolor_text_disabled = new ColorDrawable(_color_text_disabled);
            _mvxcolor_background = new ColorDrawable(ResourceColor(context, Resource.Color.mono_gray));
            _mvxcolor_background_schema_modified = new ColorDrawable(ResourceColor(context, Resource.Color.mvx_schema_changed));
            _colorselectionbackground = ResourceColor(context, Resource.Color.message_background_selected);
        }

        public Color ResourceColor(Context context, int resourcecolor)
        {
            // ContextCompat.GetColor returns the packed ARGB int for the resource, resolved
            // against the context's theme.
            return new Color(ContextCompat.GetColor(context, resourcecolor));
        }

        public Color ThemeColor (Context context, int attributecolor)
        {
            TypedValue typedValue = new TypedValue();
            // Passing true follows attribute references to the final value. Data is read as a
            // packed ARGB int only when the value is a colour; otherwise the referenced resource is used.
            // If the attribute is not defined, the current text colour is kept.
            if (!context.Theme.ResolveAttribute(attributecolor, typedValue, true))
            {
                return _color_text;
            }
            if (typedValue.Type >= DataType.FirstColorInt && typedValue.Type <= DataType.LastColorInt)
            {
                return new Color(typedValue.Data);
            }
            if (typedValue.ResourceId != 0)
            {
                return ResourceColor(context, typedValue.ResourceId);
            }
            // Reached when the attribute resolved to something that is neither an inline colour
            // nor a resource reference.
            return _color_text;
        }

    }

}
