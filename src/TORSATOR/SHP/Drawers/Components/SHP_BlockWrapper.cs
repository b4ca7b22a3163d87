using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Wraps previously drawn entity into a pseudo-anonymous block
    /// </summary>
    class SHP_BlockWrapper : SHP_Drawer
    {
        //Entity to be wrapped
        Entity Prevoius;
        //Wrapping block definition
        public BlockTableRecord WrapperDef;
        //Wrapping block reference
        public BlockReference WrapperReference;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="prevoius">Entity to wrap</param>
        /// <param name="space">Block to render in</param>
        /// <param name="tr">Transaction</param>
        public SHP_BlockWrapper(Entity prevoius, ref BlockTableRecord space, ref Transaction tr) : base(null, ref space, ref tr)
        {
            Prevoius = prevoius;
        }

        public override void Draw()
        {
            WrapPrevoiusBlock();
        }

        /// <summary>
        /// Stays null until Draw has run.
        /// </summary>
        public override Entity Drawn => WrapperReference;

        /// <summary>
        /// Deep clones entity into new block, inserts and marks it
        /// </summary>
        private void WrapPrevoiusBlock()
        {
            // The definition is created with an empty name passed to the factory.
            WrapperDef = BlockFactory.CreatePseudoAnonymous("", tr);

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            IdMapping mapping = new IdMapping();
            ObjectIdCollection oids = new ObjectIdCollection();
            oids.Add(Prevoius.ObjectId);
            // The previous entity is deep-cloned into the new definition, so the block contents
            // share its coordinates.
            db.DeepCloneObjects(oids, WrapperDef.ObjectId, mapping, true);

            // The reference is inserted at the origin, so the cloned geometry keeps its drawing
            // position.
            WrapperReference = new BlockReference(Point3d.Origin, WrapperDef.ObjectId);
            Add(WrapperReference);
            // The reference is marked as an area block so it can be recognised later.
            model.ShpAreaAsBlock.Mark(WrapperReference, tr);
        }
    }
}
