/*
 * Builds a PropertyGrid view over several features. FeaturesView turns each feature's simple
 * attributes, its link and its direction polyline into FeatureProperty descriptors grouped under a
 * per-feature category, and the grid reads and writes through them. Attribute and link edits go
 * straight into the feature's XML and then raise FeatureUpdated with the feature's key. The
 * direction is never typed in; link and direction get a "..." button whose editor raises
 * AskForLinked or AskForDirection and then rereads the value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using BDOT500.DataModel;

namespace BDOT500.GUI.Views
{
    // the properties of several features for a PropertyGrid; an edit raises FeatureEditService.FeatureUpdated,
    // the reference and the direction polyline are picked in the drawing (AskForLinked / AskForDirection)
    public class FeaturesView : CustomTypeDescriptor
    {
        private readonly PropertyDescriptorCollection _properties = new PropertyDescriptorCollection(null);

        public FeaturesView(Dictionary<string, FeatureBase> features)
        {
            foreach (var item in features)
            {
                FeatureBase f = item.Value;
                // One category per feature, headed by type name and id; two features with the same
                // type and id would share a category.
                string category = f.TypeName + " " + f.Id;
                foreach (string name in f.Attributes)
                    _properties.Add(new FeatureProperty(item.Key, f, name, category, FeatureProperty.Kind.Attribute));
                if (f is IReferencable)
                    _properties.Add(new FeatureProperty(item.Key, f, ((ReferencingFeature)f).Reference.Name.LocalName, category, FeatureProperty.Kind.Link));
                if (f.HasDirection)
                    _properties.Add(new FeatureProperty(item.Key, f, FeatureBase.DIRECTION, category, FeatureProperty.Kind.Direction));
            }
        }

        public override PropertyDescriptorCollection GetProperties() => _properties;
        /// <summary>
        /// The attribute filter is ignored, so the grid always sees every property.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => _properties;
        /// <summary>
        /// Each descriptor reads from its own stored feature, so the component handed back by the
        /// grid is only this view.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    public class FeatureProperty : PropertyDescriptor
    {
        public enum Kind { Attribute, Link, Direction }

        private readonly string _key;
        private readonly FeatureBase _feature;
        private readonly string _name;
        private readonly Kind _kind;

        /// <summary>
        /// The descriptor name key + "/" + name stays unique when several features share an
        /// attribute name, while the grid displays only the attribute name.
        /// </summary>
        public FeatureProperty(string key, FeatureBase feature, string name, string category, Kind kind)
            : base(key + "/" + name, new Attribute[] { new CategoryAttribute(category), new DisplayNameAttribute(name) })
        {
            _key = key; _feature = feature; _name = name; _kind = kind;
        }

        public override Type ComponentType => typeof(FeaturesView);
        public override Type PropertyType => typeof(string);
        public override bool IsReadOnly => false;
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;

        public override object GetValue(object component)
        {
            switch (_kind)
            {
                case Kind.Link: return ((IReferencable)_feature).Referenced;
                case Kind.Direction: return _feature.Direction;
                default: return _feature[_name];
            }
        }

        public override void SetValue(object component, object value)
        {
            // Typed direction values are dropped because the direction comes only from the
            // drawing; an unchanged value raises no FeatureUpdated.
            if (_kind == Kind.Direction || Equals(GetValue(component), value)) return;
            // "value as string" turns any non-string into null, which the Referenced setter
            // ignores and the indexer stores as empty text.
            if (_kind == Kind.Link) ((IReferencable)_feature).Referenced = value as string;
            else _feature[_name] = value as string;
            FeatureEditService.OnFeatureUpdated(this, new FeatureEventArgs(_key, _feature));
        }

        public override object GetEditor(Type editorBaseType)
        {
            // Only link and direction properties get the pick-in-drawing "..." button; attributes
            // keep the default text editing.
            if (editorBaseType == typeof(UITypeEditor) && (_kind == Kind.Link || _kind == Kind.Direction))
                return new PickInDrawingEditor();
            return base.GetEditor(editorBaseType);
        }

        internal void AskTheDrawing()
        {
            var e = new FeatureEventArgs(_key, _feature);
            // Any kind other than Link asks for the direction; only Link and Direction properties
            // carry the editor that calls this.
            if (_kind == Kind.Link) FeatureEditService.OnAskForLinked(this, e);
            else FeatureEditService.OnAskForDirection(this, e);
        }
    }

    // the "..." button of a link or direction property: the pick happens in the drawing
    public class PickInDrawingEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var property = context?.PropertyDescriptor as FeatureProperty;
            // Grid contexts not tied to a FeatureProperty keep their current value.
            if (property == null) return value;
            property.AskTheDrawing();
            // Rereads the feature after the AskFor handlers have returned, so the grid shows
            // whatever they set; GetValue does not use its component.
            return property.GetValue(null);
        }
    }
}
