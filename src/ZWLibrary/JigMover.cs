/*
 * Drags an entity in a jig. Evaluate starts the drag on the active editor, Sampler takes cursor
 * points with the prompt options, and Update moves the entity by the distance since the previous
 * point. The class is abstract, so a subclass is needed, and options is virtual so the prompt can
 * be changed.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

namespace ZWLibrary
{
    // Moves an entity with the cursor until the user picks its place.
    public abstract class JigMover : EntityJig
    {
        /// <summary>
        /// Holds the latest cursor point, while m_last is the point the entity was last moved to.
        /// </summary>
        protected Point3d m_tempPoint;
        Point3d m_last;

        protected JigMover(Entity ent) : base(ent)
        {
        }

        public string Message { get; set; }

        public virtual JigPromptPointOptions options
        {
            get { return new JigPromptPointOptions(Message); }
        }

        // true when the moving is over
        public virtual bool Evaluate()
        {
            Editor ed = Core.Application.DocumentManager.MdiActiveDocument.Editor;
            ed.Drag(this);
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            PromptPointResult res = prompts.AcquirePoint(options);
            // Any status other than OK, such as Escape, cancels the drag.
            if (res.Status != PromptStatus.OK) return SamplerStatus.Cancel;
            // An unchanged point returns NoChange, so the entity is not moved again.
            if (res.Value == m_tempPoint) return SamplerStatus.NoChange;
            m_tempPoint = res.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            // Both points start at the origin, so the first move displaces by the cursor point
            // itself. An entity at (10,0) with the cursor at (5,5) goes to (15,5).
            Entity.TransformBy(Matrix3d.Displacement(m_tempPoint - m_last));
            m_last = m_tempPoint;
            return true;
        }
    }
}
