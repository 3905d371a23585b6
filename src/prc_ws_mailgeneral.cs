/*
 * Sends one HTML mail over SMTP and reports the outcome through out parameters instead of
 * throwing. execute stores its fourteen inputs in fields, runs executePrivate on the caller's
 * thread and then copies the error code and message out. The recipient, BCC and attachment
 * arguments are JSON arrays of strings, and attachments are file names resolved against a
 * directory. Authentication and SSL are each switched on only by the value 1. Any exception while
 * the message is built or sent becomes error code 1 with its message.
 */
using System ;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs {
   public class prc_ws_mailgeneral : GXProcedure
   {
      public prc_ws_mailgeneral( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_Host ,
                           short aP1_Port ,
                           string aP2_MailDirec ,
                           string aP3_MailNom ,
                           short aP4_Auten ,
                           short aP5_Segur ,
                           string aP6_UsuarioName ,
                           string aP7_UsuarioPass ,
                           string aP8_To ,
                           string aP9_BCC ,
                           string aP10_Asunto ,
                           string aP11_AttachDir ,
                           string aP12_Attach ,
                           string aP13_HTML ,
                           out short aP14_ErrorCod ,
                           out string aP15_MsgError )
      {
         this.AV8Host = aP0_Host;
         this.AV9Port = aP1_Port;
         this.AV10MailDirec = aP2_MailDirec;
         this.AV11MailNom = aP3_MailNom;
         this.AV12Auten = aP4_Auten;
         this.AV13Segur = aP5_Segur;
         this.AV14UsuarioName = aP6_UsuarioName;
         this.AV15UsuarioPass = aP7_UsuarioPass;
         this.AV16To = aP8_To;
         this.AV17BCC = aP9_BCC;
         this.AV18Asunto = aP10_Asunto;
         this.AV19AttachDir = aP11_AttachDir;
         this.AV20Attach = aP12_Attach;
         this.AV21HTML = aP13_HTML;
         // These are reset so that a successful send returns 0 and an empty message.
         this.AV22ErrorCod = 0 ;
         this.AV23MsgError = "" ;
         initialize();
         executePrivate();
         aP14_ErrorCod=this.AV22ErrorCod;
         aP15_MsgError=this.AV23MsgError;
      }

      void executePrivate( )
      {
         try
         {
            System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
            mail.From = new System.Net.Mail.MailAddress(AV10MailDirec, AV11MailNom);
            // AV16To must hold a JSON array such as ["a@x","b@y"], and each element becomes one To
            // address. Text that is not JSON throws and ends up as error 1.
            foreach ( string to in System.Text.Json.JsonSerializer.Deserialize<string[]>(AV16To) )
            {
               mail.To.Add(to);
            }
            // BCC has to be a JSON array as well, so pass [] when there are no BCC addresses.
            foreach ( string bcc in System.Text.Json.JsonSerializer.Deserialize<string[]>(AV17BCC) )
            {
               mail.Bcc.Add(bcc);
            }
            foreach ( string file in System.Text.Json.JsonSerializer.Deserialize<string[]>(AV20Attach) )
            {
               // Each name is joined to AV19AttachDir with Path.Combine. For example, folder docs
               // and name a.pdf give docs/a.pdf on Linux. A file that cannot be opened throws
               // here, before anything is sent.
               mail.Attachments.Add(new System.Net.Mail.Attachment(System.IO.Path.Combine(AV19AttachDir, file)));
            }
            mail.Subject = AV18Asunto;
            mail.Body = AV21HTML;
            mail.IsBodyHtml = true;
            System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient(AV8Host, AV9Port);
            // Credentials are set only when AV12Auten is exactly 1. Any other value sends without
            // authentication.
            if ( AV12Auten == 1 )
            {
               smtp.Credentials = new System.Net.NetworkCredential(AV14UsuarioName, AV15UsuarioPass);
            }
            // SSL is on only for AV13Segur equal to 1.
            smtp.EnableSsl = (AV13Segur == 1);
            smtp.Send(mail);
         }
         catch ( Exception e )
         {
            AV22ErrorCod = 1 ;
            // The inner exception's message is added after one space, so a failed connection
            // reports the underlying socket error along with the outer message.
            AV23MsgError = e.Message + (e.InnerException == null ? "" : " " + e.InnerException.Message);
         }
         // Because the catch does not rethrow, cleanup runs after both a successful send and a
         // failed one.
         cleanup();
      }

      public override void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private short AV9Port ;
      private short AV12Auten ;
      private short AV13Segur ;
      private short AV22ErrorCod ;
      private string AV8Host ;
      private string AV10MailDirec ;
      private string AV11MailNom ;
      private string AV14UsuarioName ;
      private string AV15UsuarioPass ;
      private string AV16To ;
      private string AV17BCC ;
      private string AV18Asunto ;
      private string AV19AttachDir ;
      private string AV20Attach ;
      private string AV21HTML ;
      private string AV23MsgError ;
   }

}
