/*
 * Sends a password-reminder email: it looks up one user row by code, decrypts the stored password
 * with that row's key, and fills an HTML template with the user's full name, code, password and a
 * login link. It then sends the mail using SMTP settings read as parameters and, on success,
 * queues an audit record. The helper procedures read the template file, work out the application
 * root folder, decrypt a string, and fetch a parameter by loading another procedure by name. Every
 * procedure follows the same call order: execute copies inputs into fields, runs initialize, runs
 * executePrivate, then copies outputs back. The executeSubmit variants run the work on the thread
 * pool instead.
 */
using System ;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Http.Server;
using GeneXus.Metadata;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs {
   /// <summary>
   /// Password-reminder procedure; its only database access is cursor 0 of
   /// prc_seg_recordar_clave__default, which is read into the P006K2_ buffers.
   /// </summary>
   public class prc_seg_recordar_clave : GXProcedure
   {
      /// <summary>
      /// Standalone constructor: creates its own context and data stores and marks itself main, so
      /// cleanup closes the connections it opened.
      /// </summary>
      public prc_seg_recordar_clave( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         dsAFPrivado = context.GetDataStore("AFPrivado");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// Nested constructor: reuses the caller's context and is not main, so cleanup leaves the
      /// caller's connections open.
      /// </summary>
      public prc_seg_recordar_clave( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsAFPrivado = context.GetDataStore("AFPrivado");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point. ErrorCod 0 means the mail was sent and 1 means no user row
      /// matched; any other code, and its message, come from prc_ws_mailgeneral. initialize must
      /// run before executePrivate because it creates the cursor buffers and the data store
      /// provider.
      /// </summary>
      public void execute( string aP0_UseCod ,
                           out short aP1_ErrorCod ,
                           out string aP2_MsgError )
      {
         this.AV65UseCod = aP0_UseCod;
         this.AV22ErrorCod = 0 ;
         this.AV51MsgError = "" ;
         initialize();
         executePrivate();
         aP1_ErrorCod=this.AV22ErrorCod;
         aP2_MsgError=this.AV51MsgError;
      }

      /// <summary>
      /// Same as execute, but returns the message as the function result and the error code through
      /// the out parameter.
      /// </summary>
      public string executeUdp( string aP0_UseCod ,
                                out short aP1_ErrorCod )
      {
         execute(aP0_UseCod, out aP1_ErrorCod, out aP2_MsgError);
         return AV51MsgError ;
      }

      /// <summary>
      /// Builds a fresh instance with its own context, seeds it from this context through
      /// SetSubmitInitialConfig, and queues its executePrivate on the thread pool. It returns at
      /// once, without waiting for the work item.
      /// </summary>
      public void executeSubmit( string aP0_UseCod ,
                                 out short aP1_ErrorCod ,
                                 out string aP2_MsgError )
      {
         prc_seg_recordar_clave objprc_seg_recordar_clave;
         objprc_seg_recordar_clave = new prc_seg_recordar_clave();
         objprc_seg_recordar_clave.AV65UseCod = aP0_UseCod;
         objprc_seg_recordar_clave.AV22ErrorCod = 0 ;
         objprc_seg_recordar_clave.AV51MsgError = "" ;
         objprc_seg_recordar_clave.context.SetSubmitInitialConfig(context);
         objprc_seg_recordar_clave.initialize();
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objprc_seg_recordar_clave);
         aP1_ErrorCod=this.AV22ErrorCod;
         aP2_MsgError=this.AV51MsgError;
      }

      /// <summary>
      /// Thread pool callback: writes any exception to the event log under "Design" and then
      /// rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prc_seg_recordar_clave)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      /// <summary>
      /// Steps: read the user row, decrypt the password, build the message, then send it through
      /// S111. cleanup runs on every exit path.
      /// </summary>
      void executePrivate( )
      {
         AV22ErrorCod = 0 ;
         // Found flag: it stays 0 unless the cursor delivers a row, and it is tested after the
         // cursor is closed.
         AV77GXLvl3 = 0 ;
         /* Using cursor P006K2 */
         pr_default.execute(0, new Object[] {AV65UseCod});
         // Cursor 0 selects by UseCod, so at most the first row is read. A status of 101 is
         // handled as "no row" and leads to error code 1 further down.
         if ( (pr_default.getStatus(0) != 101) )
         {
            // Each column lands in slot 0 of its buffer array; the n-prefixed flags record whether
            // that column was NULL.
            A41UseCod = P006K2_A41UseCod[0] ;
            A675UseMail = P006K2_A675UseMail[0] ;
            n675UseMail = P006K2_n675UseMail[0] ;
            A665UseCorTra = P006K2_A665UseCorTra[0] ;
            n665UseCorTra = P006K2_n665UseCorTra[0] ;
            A352UseApeMat = P006K2_A352UseApeMat[0] ;
            n352UseApeMat = P006K2_n352UseApeMat[0] ;
            A351UseApePat = P006K2_A351UseApePat[0] ;
            n351UseApePat = P006K2_n351UseApePat[0] ;
            A350UseNom = P006K2_A350UseNom[0] ;
            n350UseNom = P006K2_n350UseNom[0] ;
            A674UseKey = P006K2_A674UseKey[0] ;
            n674UseKey = P006K2_n674UseKey[0] ;
            A663UseClave = P006K2_A663UseClave[0] ;
            n663UseClave = P006K2_n663UseClave[0] ;
            // Nested call on the same context: decrypts the stored UseClave with the row's UseKey,
            // and the result is the text placed into the email.
            new prc_seg_desencriptar(context ).execute( A663UseClave,  A674UseKey, out A679UsePass) ;
            AV77GXLvl3 = 1 ;
            AV67UseMail = A675UseMail;
            AV66UseCorTra = A665UseCorTra;
            AV69UsePass = A679UsePass;
            // Each part is trimmed and the parts are joined with single spaces, so an empty part
            // still leaves its space. For example, "Ana", "Perez " and "" give "Ana Perez ".
            AV68UseNomCom = StringUtil.Trim( A350UseNom) + " " + StringUtil.Trim( A351UseApePat) + " " + StringUtil.Trim( A352UseApeMat);
         }
         // The cursor is closed before the mail work, so no database cursor stays open during file
         // reading and sending.
         pr_default.close(0);
         // No row was read, so the procedure reports code 1 with a fixed message and skips the
         // mail block below.
         if ( AV77GXLvl3 == 0 )
         {
            AV22ErrorCod = 1 ;
            AV51MsgError = "Usuario no encontrado.";
         }
         if ( AV22ErrorCod == 0 )
         {
            // Login link: the base URL of the current HTTP request followed by "inicio.aspx".
            AV29Link = AV28HttpRequest.BaseURL + "inicio.aspx";
            new prc_seg_getpatha_app(context ).execute( out  Gx_PathApp) ;
            // The template path is the application root returned by prc_seg_getpatha_app plus a
            // fixed relative path under static.
            Gx_PathApp = Gx_PathApp + "\\static\\formatos\\Recordar_clave.html";
            // The whole template file is read into AV27HTML as a single string.
            new prc_leer_txt(context ).execute( Gx_PathApp, out  AV27HTML) ;
            // Template placeholders are swapped for the full name, the user code, the decrypted
            // password and the link. The finished HTML is then sent by S111.
            AV27HTML = StringUtil.StringReplace( AV27HTML, "xNOMBRE_COMPLETO", AV68UseNomCom);
            AV27HTML = StringUtil.StringReplace( AV27HTML, "xUSUARIO", AV65UseCod);
            AV27HTML = StringUtil.StringReplace( AV27HTML, "xCONTRASENIA", AV69UsePass);
            AV27HTML = StringUtil.StringReplace( AV27HTML, "xLINK", AV29Link);
            /* Execute user subroutine: 'REVISION PARAMETROS' */
            S111 ();
            if ( returnInSub )
            {
               cleanup();
               return;
            }
         }
         // Normal exit: closes connections if main, then exits the application.
         cleanup();
      }

      /// <summary>
      /// Loads SMTP settings from parameters of system type "Z" into fields. Each code feeds one
      /// field: Z004 the host, Z005 the port, Z009 the sender address, Z006 the authentication and
      /// security values.
      /// </summary>
      protected void S121( )
      {
         /* 'PARAMETROS COMUNES' Routine */
         AV53ParCod = "Z653";
         // precpar2 returns a flag and a content string; both outputs are reused for every code in
         // turn.
         new precpar2(context ).execute( "Z", AV53ParCod, out  AV55ParFlg, out  AV54ParCon) ;
         // A value is taken only when the flag is "S" and the content is not blank after
         // right-trimming. Otherwise the field keeps its earlier value, which is "" from
         // initialize.
         if ( ( StringUtil.StrCmp(AV55ParFlg, "S") == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV54ParCon)) )
         {
            AV60RutaCarpeta = StringUtil.Trim( AV54ParCon);
         }
         AV53ParCod = "Z004";
         new precpar2(context ).execute( "Z", AV53ParCod, out  AV55ParFlg, out  AV54ParCon) ;
         if ( ( StringUtil.StrCmp(AV55ParFlg, "S") == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV54ParCon)) )
         {
            AV73VarHost = StringUtil.Trim( AV54ParCon);
         }
         AV53ParCod = "Z005";
         new precpar2(context ).execute( "Z", AV53ParCod, out  AV55ParFlg, out  AV54ParCon) ;
         if ( ( StringUtil.StrCmp(AV55ParFlg, "S") == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV54ParCon)) )
         {
            AV58Puerto = StringUtil.Trim( AV54ParCon);
         }
         AV53ParCod = "Z009";
         new precpar2(context ).execute( "Z", AV53ParCod, out  AV55ParFlg, out  AV54ParCon) ;
         if ( ( StringUtil.StrCmp(AV55ParFlg, "S") == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV54ParCon)) )
         {
            AV41MailDirec = StringUtil.Trim( AV54ParCon);
         }
         AV53ParCod = "Z006";
         new precpar2(context ).execute( "Z", AV53ParCod, out  AV55ParFlg, out  AV54ParCon) ;
         if ( ( StringUtil.StrCmp(AV55ParFlg, "S") == 0 ) && ! String.IsNullOrEmpty(StringUtil.RTrim( AV54ParCon)) )
         {
            // The same Z006 content feeds both the authentication and the security setting, so the
            // two always match.
            AV16Autentificacion = StringUtil.Trim( AV54ParCon);
            AV62Seguridad = StringUtil.Trim( AV54ParCon);
         }
         AV70UserName = "";
         AV74Clave = "";
      }

      /// <summary>
      /// Fetches the SMTP settings through S121, converts them, sends the mail and, on success,
      /// queues the audit entry.
      /// </summary>
      protected void S111( )
      {
         /* 'REVISION PARAMETROS' Routine */
         /* Execute user subroutine: 'PARAMETROS COMUNES' */
         S121 ();
         if (returnInSub) return;
         AV25Host = StringUtil.Trim( AV73VarHost);
         // Port, authentication and security are parsed with "." as the decimal separator and cast
         // to short; for example, "2" becomes 2.
         AV57Port = (short)(NumberUtil.Val( AV58Puerto, "."));
         AV15Auten = (short)(NumberUtil.Val( AV16Autentificacion, "."));
         AV61Segur = (short)(NumberUtil.Val( AV62Seguridad, "."));
         AV70UserName = "";
         AV74Clave = "";
         AV14AttachDir = "";
         // The user's mail address is the only recipient. The BCC and attachment collections stay
         // empty, and all three are passed as JSON strings.
         AV64To.Add(AV67UseMail);
         // The mail procedure overwrites AV22ErrorCod and AV51MsgError, so its result becomes the
         // result of the whole procedure.
         new prc_ws_mailgeneral(context ).execute(  AV25Host,  AV57Port,  AV41MailDirec,  "Empresa Ejemplo",  AV15Auten,  AV61Segur,  AV71UsuarioName,  AV72UsuarioPass,  AV64To.ToJSonString(false),  AV20BCC.ToJSonString(false),  "Recordar Contraseña",  AV14AttachDir,  AV13Attach.ToJSonString(false),  AV27HTML, out  AV22ErrorCod, out  AV51MsgError) ;
         // An audit entry is written only when the send reported code 0.
         if ( AV22ErrorCod == 0 )
         {
            AV8AActDes = "Se ha enviado un correo de recordatorio de contraseña ";
            AV9AActUsu = AV65UseCod;
            AV10AActUsuNom = AV68UseNomCom;
            // Queued through executeSubmit, so the audit write runs on the thread pool and this
            // procedure does not wait for it. It records the user code, full name, program name,
            // description and action text.
            new pract_guardar_auditoria(context ).executeSubmit(  AV9AActUsu,  AV10AActUsuNom,  AV78Pgmname,  AV79Pgmdesc,  AV8AActDes) ;
         }
      }

      /// <summary>
      /// Shared exit path: CloseOpenCursors does nothing here; connections are closed only when
      /// this instance owns its context, and exitApplication follows.
      /// </summary>
      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Resets every field to an empty value and builds the data store provider. The order of the
      /// buffer arrays passed in must match the buf indices used in
      /// prc_seg_recordar_clave__default.getResults.
      /// </summary>
      public override void initialize( )
      {
         scmdbuf = "";
         P006K2_A41UseCod = new string[] {""} ;
         P006K2_A675UseMail = new string[] {""} ;
         P006K2_n675UseMail = new bool[] {false} ;
         P006K2_A665UseCorTra = new string[] {""} ;
         P006K2_n665UseCorTra = new bool[] {false} ;
         P006K2_A352UseApeMat = new string[] {""} ;
         P006K2_n352UseApeMat = new bool[] {false} ;
         P006K2_A351UseApePat = new string[] {""} ;
         P006K2_n351UseApePat = new bool[] {false} ;
         P006K2_A350UseNom = new string[] {""} ;
         P006K2_n350UseNom = new bool[] {false} ;
         P006K2_A674UseKey = new string[] {""} ;
         P006K2_n674UseKey = new bool[] {false} ;
         P006K2_A663UseClave = new string[] {""} ;
         P006K2_n663UseClave = new bool[] {false} ;
         A41UseCod = "";
         A675UseMail = "";
         A665UseCorTra = "";
         A352UseApeMat = "";
         A351UseApePat = "";
         A350UseNom = "";
         A674UseKey = "";
         A663UseClave = "";
         A679UsePass = "";
         AV67UseMail = "";
         AV66UseCorTra = "";
         AV69UsePass = "";
         AV68UseNomCom = "";
         AV29Link = "";
         AV28HttpRequest = new GxHttpRequest( context);
         Gx_PathApp = "";
         AV27HTML = "";
         AV25Host = "";
         AV73VarHost = "";
         AV58Puerto = "";
         AV16Autentificacion = "";
         AV62Seguridad = "";
         AV70UserName = "";
         AV74Clave = "";
         AV14AttachDir = "";
         AV41MailDirec = "";
         AV71UsuarioName = "";
         AV72UsuarioPass = "";
         AV64To = new GxSimpleCollection<string>();
         AV20BCC = new GxSimpleCollection<string>();
         AV13Attach = new GxSimpleCollection<string>();
         AV8AActDes = "";
         AV9AActUsu = "";
         AV10AActUsuNom = "";
         AV78Pgmname = "";
         AV79Pgmdesc = "";
         AV53ParCod = "";
         AV55ParFlg = "";
         AV54ParCon = "";
         AV60RutaCarpeta = "";
         // Binds cursor 0 to the fifteen buffers: eight column values, with a null flag after
         // every column except UseCod.
         pr_default = new DataStoreProvider(context, new prc_seg_recordar_clave__default(),
            new Object[][] {
                new Object[] {
               P006K2_A41UseCod, P006K2_A675UseMail, P006K2_n675UseMail, P006K2_A665UseCorTra, P006K2_n665UseCorTra, P006K2_A352UseApeMat, P006K2_n352UseApeMat, P006K2_A351UseApePat, P006K2_n351UseApePat, P006K2_A350UseNom,
               P006K2_n350UseNom, P006K2_A674UseKey, P006K2_n674UseKey, P006K2_A663UseClave, P006K2_n663UseClave
               }
            }
         );
         /* GeneXus formulas. */
         AV79Pgmdesc = "Envio de email para recordar contraseña";
         // Program name and description are passed to the audit procedure.
         AV78Pgmname = "Prc_seg_recordar_clave";
         context.Gx_err = 0;
      }

      private short AV22ErrorCod ;
      /// <summary>
      /// Found flag for the user lookup; 0 means no row.
      /// </summary>
      private short AV77GXLvl3 ;
      private short AV57Port ;
      private short AV15Auten ;
      private short AV61Segur ;
      private string scmdbuf ;
      private string A675UseMail ;
      private string A352UseApeMat ;
      private string A351UseApePat ;
      private string A350UseNom ;
      private string A674UseKey ;
      private string A663UseClave ;
      private string A679UsePass ;
      private string AV67UseMail ;
      private string AV69UsePass ;
      private string AV16Autentificacion ;
      private string AV62Seguridad ;
      private string AV71UsuarioName ;
      private string AV72UsuarioPass ;
      private string AV78Pgmname ;
      private string AV79Pgmdesc ;
      private string AV53ParCod ;
      private string AV55ParFlg ;
      private bool n675UseMail ;
      private bool n665UseCorTra ;
      private bool n352UseApeMat ;
      private bool n351UseApePat ;
      private bool n350UseNom ;
      private bool n674UseKey ;
      private bool n663UseClave ;
      private bool returnInSub ;
      private string AV27HTML ;
      private string AV65UseCod ;
      private string AV51MsgError ;
      private string A41UseCod ;
      private string A665UseCorTra ;
      private string AV66UseCorTra ;
      private string AV68UseNomCom ;
      private string AV29Link ;
      private string Gx_PathApp ;
      private string AV25Host ;
      private string AV73VarHost ;
      private string AV58Puerto ;
      private string AV70UserName ;
      private string AV74Clave ;
      private string AV14AttachDir ;
      private string AV41MailDirec ;
      private string AV8AActDes ;
      private string AV9AActUsu ;
      private string AV10AActUsuNom ;
      private string AV54ParCon ;
      private string AV60RutaCarpeta ;
      private IGxDataStore dsAFPrivado ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      /// <summary>
      /// One-element buffers filled by getResults for cursor 0.
      /// </summary>
      private string[] P006K2_A41UseCod ;
      private string[] P006K2_A675UseMail ;
      private bool[] P006K2_n675UseMail ;
      private string[] P006K2_A665UseCorTra ;
      private bool[] P006K2_n665UseCorTra ;
      private string[] P006K2_A352UseApeMat ;
      private bool[] P006K2_n352UseApeMat ;
      private string[] P006K2_A351UseApePat ;
      private bool[] P006K2_n351UseApePat ;
      private string[] P006K2_A350UseNom ;
      private bool[] P006K2_n350UseNom ;
      private string[] P006K2_A674UseKey ;
      private bool[] P006K2_n674UseKey ;
      private string[] P006K2_A663UseClave ;
      private bool[] P006K2_n663UseClave ;
      private short aP1_ErrorCod ;
      private string aP2_MsgError ;
      private GxHttpRequest AV28HttpRequest ;
      private GxSimpleCollection<string> AV64To ;
      private GxSimpleCollection<string> AV20BCC ;
      private GxSimpleCollection<string> AV13Attach ;
   }

   /// <summary>
   /// Defines the SQL cursor used by prc_seg_recordar_clave and copies its result columns into the
   /// provider buffers.
   /// </summary>
   public class prc_seg_recordar_clave__default : IDataStoreHelper
   {
      public Cursor[] getCursors( )
      {
         // One cursor, index 0: selects eight Usuario columns for the UseCod passed as $1.
         return new Cursor[] {
          new ForEachCursor("SELECT UseCod, UseMail, UseCorTra, UseApeMat, UseApePat, UseNom, UseKey, UseClave FROM Usuario WHERE UseCod = $1")
         };
      }

      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         // Column n of the result goes to buffer 2n-2, and its null flag to buffer 2n-1. For
         // example, column 2, UseMail, fills buf[2] and sets buf[3]. UseCod, column 1, has no null
         // flag.
         switch ( cursor )
         {
               case 0 :
                  ((string[]) buf[0])[0] = rslt.getVarchar(1);
                  ((string[]) buf[1])[0] = rslt.getVarchar(2);
                  ((bool[]) buf[2])[0] = rslt.wasNull(2);
                  ((string[]) buf[3])[0] = rslt.getVarchar(3);
                  ((bool[]) buf[4])[0] = rslt.wasNull(3);
                  ((string[]) buf[5])[0] = rslt.getVarchar(4);
                  ((bool[]) buf[6])[0] = rslt.wasNull(4);
                  ((string[]) buf[7])[0] = rslt.getVarchar(5);
                  ((bool[]) buf[8])[0] = rslt.wasNull(5);
                  ((string[]) buf[9])[0] = rslt.getVarchar(6);
                  ((bool[]) buf[10])[0] = rslt.wasNull(6);
                  ((string[]) buf[11])[0] = rslt.getVarchar(7);
                  ((bool[]) buf[12])[0] = rslt.wasNull(7);
                  ((string[]) buf[13])[0] = rslt.getVarchar(8);
                  ((bool[]) buf[14])[0] = rslt.wasNull(8);
                  return;
         }
      }
   }

   /// <summary>
   /// Reads a text file and returns its whole content as one string.
   /// </summary>
   public class prc_leer_txt : GXProcedure
   {
      /// <summary>
      /// Standalone constructor: owns a new context, so cleanup closes its connections.
      /// </summary>
      public prc_leer_txt( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// Nested constructor: shares the caller's context and leaves its connections open.
      /// </summary>
      public prc_leer_txt( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point: returns the file content in aP1_HTML.
      /// </summary>
      public void execute( string aP0_FILENAME ,
                           out string aP1_HTML )
      {
         this.AV8FILENAME = aP0_FILENAME;
         this.AV9HTML = "" ;
         initialize();
         executePrivate();
         aP1_HTML=this.AV9HTML;
      }

      /// <summary>
      /// Returns the file content as the function result.
      /// </summary>
      public string executeUdp( string aP0_FILENAME )
      {
         execute(aP0_FILENAME, out aP1_HTML);
         return AV9HTML ;
      }

      /// <summary>
      /// Queues the read on the thread pool for a fresh instance and returns without waiting for
      /// it.
      /// </summary>
      public void executeSubmit( string aP0_FILENAME ,
                                 out string aP1_HTML )
      {
         prc_leer_txt objprc_leer_txt;
         objprc_leer_txt = new prc_leer_txt();
         objprc_leer_txt.AV8FILENAME = aP0_FILENAME;
         objprc_leer_txt.AV9HTML = "" ;
         objprc_leer_txt.context.SetSubmitInitialConfig(context);
         objprc_leer_txt.initialize();
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objprc_leer_txt);
         aP1_HTML=this.AV9HTML;
      }

      /// <summary>
      /// Logs any exception under "Design" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prc_leer_txt)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      /// <summary>
      /// Opens the file, appends the text of each record in turn, then closes the file. No
      /// separator is added between records.
      /// </summary>
      void executePrivate( )
      {
         AV9HTML = "";
         // Opens the file with 10000 as the length argument and the Windows-1252 encoding; the
         // returned status is stored but not checked.
         AV11i = context.FileIOInstance.dfropen(AV8FILENAME, 10000, "¬¬¬", "", "Windows-1252");
         // Loops while dfrnext reports 0, reading one record each time.
         while ( context.FileIOInstance.dfrnext() == 0 )
         {
            // Reads up to 10000 characters of the current record into GxCadena.
            AV11i = context.FileIOInstance.dfrgtxt(out GxCadena, 10000);
            AV9HTML += GxCadena;
         }
         AV11i = context.FileIOInstance.dfrclose();
         cleanup();
      }

      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         GxCadena = "";
         context.Gx_err = 0;
      }

      private short AV11i ;
      private string AV9HTML ;
      private string AV8FILENAME ;
      private string GxCadena ;
      private string aP1_HTML ;
   }

   /// <summary>
   /// Returns the application root folder, derived from the location of the running assembly.
   /// </summary>
   public class prc_seg_getpatha_app : GXProcedure
   {
      /// <summary>
      /// Standalone constructor: owns its context.
      /// </summary>
      public prc_seg_getpatha_app( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// Nested constructor: shares the caller's context.
      /// </summary>
      public prc_seg_getpatha_app( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point: returns the path in aP0_PathApp.
      /// </summary>
      public void execute( out string aP0_PathApp )
      {
         this.AV8PathApp = "" ;
         initialize();
         executePrivate();
         aP0_PathApp=this.AV8PathApp;
      }

      /// <summary>
      /// Returns the path as the function result.
      /// </summary>
      public string executeUdp( )
      {
         execute(out aP0_PathApp);
         return AV8PathApp ;
      }

      /// <summary>
      /// Queues the work on the thread pool and returns without waiting for it.
      /// </summary>
      public void executeSubmit( out string aP0_PathApp )
      {
         prc_seg_getpatha_app objprc_seg_getpatha_app;
         objprc_seg_getpatha_app = new prc_seg_getpatha_app();
         objprc_seg_getpatha_app.AV8PathApp = "" ;
         objprc_seg_getpatha_app.context.SetSubmitInitialConfig(context);
         objprc_seg_getpatha_app.initialize();
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objprc_seg_getpatha_app);
         aP0_PathApp=this.AV8PathApp;
      }

      /// <summary>
      /// Logs any exception under "Design" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prc_seg_getpatha_app)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      /// <summary>
      /// Takes the folder of the executing assembly and trims the last three characters off it.
      /// </summary>
      void executePrivate( )
      {
         string sub = "bin";
         // The CodeBase URI of the assembly is turned into a local file path, and only its
         // directory part is kept.
         string Outputpath = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
         // Removes as many trailing characters as "bin" has. For example, a folder ending in
         // "site\bin" becomes one ending in "site\", keeping the trailing separator.
         Outputpath = Outputpath.Substring(0, Outputpath.Length - sub.Length);
         AV8PathApp = Outputpath;
         cleanup();
      }

      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV8PathApp ;
      private string aP0_PathApp ;
   }

   /// <summary>
   /// Decrypts a string with a given key and returns the plain text.
   /// </summary>
   public class prc_seg_desencriptar : GXProcedure
   {
      /// <summary>
      /// Standalone constructor: owns its context.
      /// </summary>
      public prc_seg_desencriptar( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// Nested constructor: shares the caller's context.
      /// </summary>
      public prc_seg_desencriptar( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point: aP0_CadEnc is the encrypted text, aP1_CadKey the key, and
      /// aP2_CadSEnc the result.
      /// </summary>
      public void execute( string aP0_CadEnc ,
                           string aP1_CadKey ,
                           out string aP2_CadSEnc )
      {
         this.AV8CadEnc = aP0_CadEnc;
         this.AV9CadKey = aP1_CadKey;
         this.AV10CadSEnc = "" ;
         initialize();
         executePrivate();
         aP2_CadSEnc=this.AV10CadSEnc;
      }

      /// <summary>
      /// Returns the decrypted text as the function result.
      /// </summary>
      public string executeUdp( string aP0_CadEnc ,
                                string aP1_CadKey )
      {
         execute(aP0_CadEnc, aP1_CadKey, out aP2_CadSEnc);
         return AV10CadSEnc ;
      }

      /// <summary>
      /// Queues the decryption on the thread pool and returns without waiting for it.
      /// </summary>
      public void executeSubmit( string aP0_CadEnc ,
                                 string aP1_CadKey ,
                                 out string aP2_CadSEnc )
      {
         prc_seg_desencriptar objprc_seg_desencriptar;
         objprc_seg_desencriptar = new prc_seg_desencriptar();
         objprc_seg_desencriptar.AV8CadEnc = aP0_CadEnc;
         objprc_seg_desencriptar.AV9CadKey = aP1_CadKey;
         objprc_seg_desencriptar.AV10CadSEnc = "" ;
         objprc_seg_desencriptar.context.SetSubmitInitialConfig(context);
         objprc_seg_desencriptar.initialize();
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objprc_seg_desencriptar);
         aP2_CadSEnc=this.AV10CadSEnc;
      }

      /// <summary>
      /// Logs any exception under "Design" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prc_seg_desencriptar)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      /// <summary>
      /// Delegates the work to Decrypt64 on the inherited procedure base, passing the encrypted
      /// text and the key.
      /// </summary>
      void executePrivate( )
      {
         AV10CadSEnc = this.Decrypt64(AV8CadEnc, AV9CadKey);
         cleanup();
      }

      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV8CadEnc ;
      private string AV9CadKey ;
      private string AV10CadSEnc ;
      private string aP2_CadSEnc ;
   }

   /// <summary>
   /// Fetches one parameter's flag and content by delegating to the aprecpar2 procedure, which is
   /// loaded by name at run time.
   /// </summary>
   public class precpar2 : GXProcedure
   {
      /// <summary>
      /// Standalone constructor: owns a new context and its data stores.
      /// </summary>
      public precpar2( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         dsAFPrivado = context.GetDataStore("AFPrivado");
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
      }

      /// <summary>
      /// Nested constructor: shares the caller's context.
      /// </summary>
      public precpar2( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsAFPrivado = context.GetDataStore("AFPrivado");
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      /// <summary>
      /// Synchronous entry point: takes a system type and a parameter code, and returns the flag
      /// and content.
      /// </summary>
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

      /// <summary>
      /// Returns the content as the function result and the flag through the out parameter.
      /// </summary>
      public string executeUdp( string aP0_SisTip ,
                                string aP1_ParCod ,
                                out string aP2_ParFlg )
      {
         execute(aP0_SisTip, aP1_ParCod, out aP2_ParFlg, out aP3_ParCon);
         return AV5ParCon ;
      }

      /// <summary>
      /// Queues the lookup on the thread pool and returns without waiting for it.
      /// </summary>
      public void executeSubmit( string aP0_SisTip ,
                                 string aP1_ParCod ,
                                 out string aP2_ParFlg ,
                                 out string aP3_ParCon )
      {
         precpar2 objprecpar2;
         objprecpar2 = new precpar2();
         objprecpar2.AV2SisTip = aP0_SisTip;
         objprecpar2.AV3ParCod = aP1_ParCod;
         objprecpar2.AV4ParFlg = "" ;
         objprecpar2.AV5ParCon = "" ;
         objprecpar2.context.SetSubmitInitialConfig(context);
         objprecpar2.initialize();
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objprecpar2);
         aP2_ParFlg=this.AV4ParFlg;
         aP3_ParCon=this.AV5ParCon;
      }

      /// <summary>
      /// Logs any exception under "Design" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((precpar2)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      /// <summary>
      /// The four values go into one argument array, so that the called procedure can write its
      /// outputs back into slots 2 and 3.
      /// </summary>
      void executePrivate( )
      {
         args = new Object[] {AV2SisTip,AV3ParCod,AV4ParFlg,AV5ParCon} ;
         // Resolves aprecpar2 in the GeneXus.Programs namespace by name, builds it with this
         // context, and calls its execute with args.
         ClassLoader.Execute("aprecpar2","GeneXus.Programs","aprecpar2", new Object[] {context }, "execute", args);
         // The outputs are copied only when the array is still present and holds four slots;
         // otherwise both stay "" as set in execute.
         if ( ( args != null ) && ( args.Length == 4 ) )
         {
            AV4ParFlg = (string)(args[2]) ;
            AV5ParCon = (string)(args[3]) ;
         }
         cleanup();
      }

      /// <summary>
      /// Closes connections only when main. Unlike the other procedures in this file, it does not
      /// call exitApplication.
      /// </summary>
      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private string AV2SisTip ;
      private string AV3ParCod ;
      private string AV5ParCon ;
      private string AV4ParFlg ;
      private IGxDataStore dsAFPrivado ;
      private IGxDataStore dsDefault ;
      private Object[] args ;
      private string aP2_ParFlg ;
      private string aP3_ParCon ;
   }

}
