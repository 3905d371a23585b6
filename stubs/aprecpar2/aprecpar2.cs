/* Replacement of aprecpar2, a program of another system that precpar2 loads by name: it reads the parameter
   from the table Parametro (parametros.sql) in the Default data store; "" and "" where there is none. */
using System ;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   public class aprecpar2 : GXProcedure
   {
      public aprecpar2( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_SisTip ,
                           string aP1_ParCod ,
                           out string aP2_ParFlg ,
                           out string aP3_ParCon )
      {
         this.AV2SisTip = aP0_SisTip;
         this.AV3ParCod = aP1_ParCod;
         this.AV4ParFlg = "" ;
         this.AV5ParCon = "" ;
         initialize();
         executePrivate();
         aP2_ParFlg=this.AV4ParFlg;
         aP3_ParCon=this.AV5ParCon;
      }

      void executePrivate( )
      {
         /* Using cursor P00PA2 */
         pr_default.execute(0, new Object[] {AV2SisTip, AV3ParCod});
         if ( (pr_default.getStatus(0) != 101) )
         {
            AV4ParFlg = P00PA2_A1ParFlg[0] ;
            AV5ParCon = P00PA2_A2ParCon[0] ;
         }
         pr_default.close(0);
         cleanup();
      }

      public override void cleanup( )
      {
      }

      public override void initialize( )
      {
         P00PA2_A1ParFlg = new string[] {""} ;
         P00PA2_A2ParCon = new string[] {""} ;
         pr_default = new DataStoreProvider(context, new aprecpar2__default(),
            new Object[][] {
                new Object[] {
               P00PA2_A1ParFlg, P00PA2_A2ParCon
               }
            }
         );
         context.Gx_err = 0;
      }

      private string AV2SisTip ;
      private string AV3ParCod ;
      private string AV4ParFlg ;
      private string AV5ParCon ;
      private IDataStoreProvider pr_default ;
      private string[] P00PA2_A1ParFlg ;
      private string[] P00PA2_A2ParCon ;
   }

   public class aprecpar2__default : IDataStoreHelper
   {
      public Cursor[] getCursors( )
      {
         return new Cursor[] {
          new ForEachCursor("SELECT ParFlg, ParCon FROM Parametro WHERE SisTip = $1 AND ParCod = $2")
         };
      }

      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         switch ( cursor )
         {
               case 0 :
                  ((string[]) buf[0])[0] = rslt.getVarchar(1);
                  ((string[]) buf[1])[0] = rslt.getVarchar(2);
                  return;
         }
      }
   }

}
