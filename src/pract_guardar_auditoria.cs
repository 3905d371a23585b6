/*
 * Writes one row to the AuditoriaActividad table in the background. executeSubmit copies its five
 * text arguments into a new instance, sets up that instance's context from the caller's,
 * initializes it and queues it on the thread pool. On the worker thread, executePrivateCatch runs
 * executePrivate, which stamps the row with the current local time, runs the single insert cursor
 * and cleans up. The caller does not wait and gets no result back, and an exception on the worker
 * is logged under the source "Design" and rethrown there.
 */
using System ;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs {
   public class pract_guardar_auditoria : GXProcedure
   {
      /// <summary>
      /// executeSubmit uses this constructor for the queued copy: the copy gets a context of its
      /// own, loads that context's data stores and is marked as main, so its cleanup closes its own
      /// connections after the insert.
      /// </summary>
      public pract_guardar_auditoria( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// The procedure runs on the caller's context, and IsMain false keeps cleanup from closing
      /// connections that belong to the caller.
      /// </summary>
      public pract_guardar_auditoria( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void executeSubmit( string aP0_AActUsu ,
                                 string aP1_AActUsuNom ,
                                 string aP2_AActPgm ,
                                 string aP3_AActPgmDes ,
                                 string aP4_AActDes )
      {
         pract_guardar_auditoria objpract_guardar_auditoria;
         objpract_guardar_auditoria = new pract_guardar_auditoria();
         objpract_guardar_auditoria.AV8AActUsu = aP0_AActUsu;
         objpract_guardar_auditoria.AV9AActUsuNom = aP1_AActUsuNom;
         objpract_guardar_auditoria.AV10AActPgm = aP2_AActPgm;
         objpract_guardar_auditoria.AV11AActPgmDes = aP3_AActPgmDes;
         objpract_guardar_auditoria.AV12AActDes = aP4_AActDes;
         // The copy takes the caller's submit configuration before initialize builds the data
         // store provider on the copy's context.
         objpract_guardar_auditoria.context.SetSubmitInitialConfig(context);
         objpract_guardar_auditoria.initialize();
         // PropagateCulture carries the caller's culture to the worker thread. The copy is the
         // state passed to executePrivateCatch, so the insert reads the copy's fields and not this
         // instance's.
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objpract_guardar_auditoria);
      }

      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((pract_guardar_auditoria)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      void executePrivate( )
      {
         // The time is taken on the worker when the insert runs, not when executeSubmit was
         // called.
         AV13AActFecHor = DateTime.Now;
         /* Using cursor P00AU2 */
         pr_default.execute(0, new Object[] {AV8AActUsu, AV9AActUsuNom, AV10AActPgm, AV11AActPgmDes, AV12AActDes, AV13AActFecHor});
         pr_default.close(0);
         // cleanup closes the connections here because the submitted copy was built with IsMain
         // set to true.
         cleanup();
      }

      public override void cleanup( )
      {
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      public override void initialize( )
      {
         AV13AActFecHor = DateTime.MinValue;
         // The provider gets one cursor and an empty buffer, because an insert returns no columns
         // to fill.
         pr_default = new DataStoreProvider(context, new pract_guardar_auditoria__default(),
            new Object[][] {
                new Object[] {
               }
            }
         );
         context.Gx_err = 0;
      }

      private string AV8AActUsu ;
      private string AV9AActUsuNom ;
      private string AV10AActPgm ;
      private string AV11AActPgmDes ;
      private string AV12AActDes ;
      private DateTime AV13AActFecHor ;
      private IDataStoreProvider pr_default ;
   }

   /// <summary>
   /// Supplies the single insert cursor. Its parameters $1 to $6 bind in the order of the array
   /// passed to execute, so the timestamp has to stay last in both places.
   /// </summary>
   public class pract_guardar_auditoria__default : IDataStoreHelper
   {
      public Cursor[] getCursors( )
      {
         return new Cursor[] {
          new UpdateCursor("INSERT INTO AuditoriaActividad(AActUsu, AActUsuNom, AActPgm, AActPgmDes, AActDes, AActFecHor) VALUES($1, $2, $3, $4, $5, $6)")
         };
      }

      /// <summary>
      /// This is empty because the only cursor is an insert and produces no result rows.
      /// </summary>
      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
      }
   }

}
