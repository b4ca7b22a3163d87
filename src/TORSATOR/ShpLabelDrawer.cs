/*
 * Draws one attribute label as MText for a single entity and groups the label with that entity.
 * Draw computes a location and writes the text into Space on the entity's layer. Space must be set
 * by the caller first. It then groups the entity with every text this drawer created. When
 * JoinAsMText is set and an MText already sits at the spot, the label is appended to that text
 * instead. Location and Rotation follow the linear options for polylines, fall back to the
 * centroid for other entities, and are overridden by subclasses.
 */
using System;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;

namespace TORSATOR
{
    class ShpLabelDrawer
    {
        protected ShpEntity _item;
        protected Transaction _tr;
        protected GIS.Label_options _opts;
        public BlockTableRecord Space;
        /// <summary>
        /// Holds only the texts this drawer created. Labels appended to an existing MText are not
        /// recorded, so they stay out of the group.
        /// </summary>
        private ObjectIdCollection Drawn = new ObjectIdCollection();
        public ShpLabelDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts)
        {
            _item = item;
            _tr = tr;
            _opts = opts;
            Space = null;
        }
        internal virtual void Draw()
        {
            Draw(Location());
            joinAsGroup();
        }

        internal void joinAsGroup()
        {
            ObjectIdCollection toGroup = new ObjectIdCollection();
            toGroup.Add(_item.Id);
            // The entity id goes first, followed by all texts drawn. If no label was drawn, only
            // the entity is passed.
            toGroup.Add(Drawn);
            joinAsGroup(toGroup);
        }
        internal void Draw(Point3d px)
        {
            //vykresleni popisku
            object val = Contents(_item);
            // A missing value, or one that converts to an empty string, produces no label.
            if (val == null) return;
            string msg = Convert.ToString(val);
            if (string.IsNullOrEmpty(msg)) return;
            if(!_opts.JoinAsMText)
                Draw(px, msg);
            else
            {
                ObjectId otherText = FindDescription(px);
                if (otherText == ObjectId.Null) Draw(px, msg);
                else
                {
                    AppendText(otherText, msg);
                }
            }
        }

        private void Draw(Point3d px, string msg)
        {
            MText txt = new MText();                  
            txt.SetDatabaseDefaults();
            txt.TextStyleId = Style;
            txt.Location = px;
            
            // The option is cast directly to AttachmentPoint, so it must hold one of that enum's
            // numbers.
            txt.Attachment = (AttachmentPoint)_opts.Attachment;
            txt.Contents = msg;
            txt.TextHeight = TextHeight;
            txt.Rotation = Rotation(px);

            if (_opts.Wipeout) txt.BackgroundFill = true;
            // The label takes the source object's layer, so the two share layer visibility.
            Entity ent = _tr.GetObject(_item.Id, OpenMode.ForRead) as Entity;
            txt.Layer = ent.Layer;
            Space.AppendEntity(txt);
            // Registering the new text with the transaction lets it be committed or rolled back
            // together with everything else in the run.
            _tr.AddNewlyCreatedDBObject(txt,true);
            Drawn.Add(txt.ObjectId);
        }

        private ObjectId FindDescription(Point3d px)
        {
            Editor ed = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            TypedValue[] vals = new TypedValue[1];
            vals.SetValue(new TypedValue((int)DxfCode.Start, "MTEXT"), 0);
            SelectionFilter filter = new SelectionFilter(vals);
            // The window corners are px - tolerance and px + tolerance. For px=(10,10,0) they are
            // (10.01,9.99,-0.01) and (9.99,10.01,0.01), a 0.02 square in XY, so only MText
            // touching that square is found.
            Vector3d tolerance = new Vector3d(-0.01, 0.01, 0.01);
            PromptSelectionResult res = ed.SelectCrossingWindow(px - tolerance, px + tolerance, filter);
            // Any status other than OK, including no MText found, means a new text is drawn.
            if (res.Status != PromptStatus.OK) return ObjectId.Null;
            SelectionSet selected = res.Value;
            // A single hit is returned without being opened. With several hits, the one whose
            // insertion point is closest to px wins, and ties keep the earlier one.
            if (selected.Count == 1) return selected[0].ObjectId; 
            MText nearest = _tr.GetObject(selected[0].ObjectId, OpenMode.ForRead) as MText;
            double distance = nearest.Location.DistanceTo(px);
            foreach (SelectedObject item in selected)
            {
                MText actual = _tr.GetObject(item.ObjectId, OpenMode.ForRead) as MText;
                double actDistance = actual.Location.DistanceTo(px);
                if(actDistance < distance)
                {
                    distance = actDistance;
                    nearest = actual;
                }
            }
            return nearest.ObjectId;

        }

        private void AppendText(ObjectId txtid, string msg)
        {
            MText original = _tr.GetObject(txtid, OpenMode.ForWrite) as MText;
            if (original == null) return;
            // The new label is joined to the existing contents with a newline character.
            original.Contents = original.Contents + "\n" + msg;
        }

        public  object Contents(ShpEntity gEnt)
        {
            return gEnt.Value(_opts.SelectedAttribute);
        }
        public double TextHeight
        {
            get
            {
                return _opts.TextHeight;
            }
        }
        public virtual double Rotation(Point3d px)
        {
            if (_opts.Linear.LabelParalell)
            {
                SHP.model.ShpPolyLine item = _item as SHP.model.ShpPolyLine;
                // Polylines use the negated tangent angle at the label point. Every other entity,
                // or the option being off, gives 0.
                if (item != null) return -item.TangentAngleAt(px);
                return 0d;
            }
            return 0d;
        }

        private void joinAsGroup(ObjectIdCollection toGroup)
        {
            GroupCreator.Join(toGroup, _tr);
        }

        protected virtual Point3d Location()
        {
            if (_item is SHP.model.ShpPolyLine)
            {
                SHP.model.ShpPolyLine item = _item as SHP.model.ShpPolyLine;
                // Middle uses the midpoint and Left uses the start. Any other position uses the
                // end point.
                if (_opts.Linear.Position == GIS.Linear_Label_options.LinearLabelPosition.Middle) return item.MidPoint;
                if (_opts.Linear.Position == GIS.Linear_Label_options.LinearLabelPosition.Left) return item.Start;
                return item.End;
            }
            else 
            {
                return _item.Centroid();
            }
        }

        public ObjectId Style
        {
            get
            {
                // The style is looked up, and created if missing, on each access through the
                // drawer's transaction.
                return ZWLibrary.TextStyles.GetOrCreate(_opts.StyleName, _tr);
            }
        }
    }
}
