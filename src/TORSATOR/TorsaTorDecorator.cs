/*
 * Runs post-processing steps over drawn objects. Each TorsaTorDecorator gets the transaction and
 * current space through Tr and Space, then Evaluate for one object id. TorsaTorDecorators applies
 * every step to every id inside one transaction and commits it at the end.
 */
using System.Collections.Generic;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
	public abstract class TorsaTorDecorator
	{
		public BlockTableRecord Space   {get;set;}
		public Transaction	    Tr		{get;set;}

		public abstract ErrorStatus Evaluate (ObjectId id);
	}


	public class TorsaTorDecorators : List<TorsaTorDecorator>
	{
		public TorsaTorDecorators (ObjectIdCollection drawn)
		{
			_drawn = drawn;
		}

    /// <summary>
    /// Hides List.Add so that null decorators are dropped without error.
    /// </summary>
    new public void Add (TorsaTorDecorator decorator)
		{
			if (decorator == null)
				return;

			base.Add (decorator);
		}


		public void Evaluate ()
		{
			Database db = HostApplicationServices.WorkingDatabase;
			Transaction tr = db.TransactionManager.StartTransaction();
			using (tr)
			{
				// The total step count is ids times decorators, so 10 ids and 3 decorators give 30
				// steps.
				var progressBar = new ProgressBar(TorsaTor_Text.Get("IDS_Formating_ProgressBar"), _drawn.Count * this.Count);

				var space = tr.GetObject (db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
				foreach (var postDrawer in this)
				{
					foreach (ObjectId id in _drawn)
					{
						postDrawer.Tr    = tr;
						postDrawer.Space = space;
						// The returned status is not checked, so the remaining decorators and ids
						// still run.
						postDrawer.Evaluate (id);

						progressBar.Step();
					}
				}
				progressBar.Stop();

				tr.Commit();
			}
		}

    private ObjectIdCollection _drawn;
  }
}
