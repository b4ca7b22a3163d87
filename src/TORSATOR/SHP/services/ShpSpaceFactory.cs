/*
 * Creates a new pseudo-anonymous block definition named from a prefix and inserts a reference to
 * it at the origin of the given space, exposing both through Definition and Reference.
 */
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;



namespace TORSATOR.SHP.services
{
    class ShpSpaceFactory
    { 

      public  ShpSpaceFactory(BlockTableRecord origin, BlockTableRecord space, Transaction tr, string prefix)
        {
            this.tr = tr;
            this.space = space;
            this.origin = origin;
            this.prefix = prefix;
        }

      public void Create()
        {
            Definition = BlockFactory.CreatePseudoAnonymous( prefix, tr);

            Reference = new BlockReference(ZwSoft.ZwCAD.Geometry.Point3d.Origin, Definition.ObjectId);
            Reference.Insert(space.ObjectId, tr);
 
        }


      /// <summary>
      /// Definition and Reference stay null until Create has run.
      /// </summary>
      public BlockTableRecord Definition { get; private set; }
      public BlockReference Reference { get; private set; }
      BlockTableRecord space;
      BlockTableRecord origin;
      string prefix;
      Transaction tr;

    }
}
