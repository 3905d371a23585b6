/*
 * Runs the procedures against the Default PostgreSQL data store, one test at a time, because every
 * test shares the user TEST01 and its audit rows. Before each test, the constructor deletes that
 * user's audit rows and user row and inserts the user again with a known key and encrypted
 * password. Two mail tests start a local SMTP server on the port held in parameter Z005, read
 * through precpar2. Tests that expect an audit check call GXProcedure.WaitSubmitted so the queued
 * insert has finished before rows are counted.
 */
using System;
using System.IO;
using System.Text;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Programs;
using MimeKit;
using netDumbster.smtp;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/* Against the database that db.sh creates, with an SMTP server inside the test at the port of parameter Z005. */
public class ProceduresTests
{
   /// <summary>
   /// The 32 hex digits used as the key. Clave is the stored password encrypted under this key, and
   /// the tests expect it to decrypt to secreto1.
   /// </summary>
   const string Key = "0123456789ABCDEF0123456789ABCDEF";
   const string Clave = "XCI2ZRnjotPGuArChfTqLQ==";
   IGxContext context = new GxContext();

   public ProceduresTests()
   {
      DataStoreUtil.LoadDataStores(context);
      Sql("DELETE FROM AuditoriaActividad WHERE AActUsu = $1", "TEST01");
      Sql("DELETE FROM Usuario WHERE UseCod = $1", "TEST01");
      // The user row is inserted with its columns in table order. The mail test expects the
      // message to go to the address in the second column.
      Sql("INSERT INTO Usuario VALUES ($1, $2, $3, $4, $5, $6, $7, $8)", "TEST01", "ana@localhost", "ana@trabajo", "Lopez", "Perez", "Ana", Key, Clave);
   }

   /// <summary>
   /// Runs one statement with positional $n parameters and returns the first column of the first
   /// row, or null when there is no row.
   /// </summary>
   object Sql(string sql, params object[] values)
   {
      using NpgsqlCommand command = new NpgsqlCommand(sql, context.GetDataStore("Default").Connection);
      foreach (object value in values)
         command.Parameters.Add(new NpgsqlParameter { Value = value });
      return command.ExecuteScalar();
   }

   /// <summary>
   /// PostgreSQL returns count(*) as bigint, which is why the result is cast to long.
   /// </summary>
   long Audits() => (long)Sql("SELECT count(*) FROM AuditoriaActividad WHERE AActUsu = $1", "TEST01");

   string Parameter(string parCod, out string parFlg)
   {
      new precpar2(context).execute("Z", parCod, out parFlg, out string parCon);
      return parCon;
   }

   [Fact]
   public void RemindsThePasswordByMailAndAudits()
   {
      using SimpleSmtpServer smtp = SimpleSmtpServer.Start(int.Parse(Parameter("Z005", out _)));
      new prc_seg_recordar_clave().execute("TEST01", out short errorCod, out string msgError);
      // Waits for the audit insert queued by the procedure; without this wait, Audits could count
      // before the row exists.
      GXProcedure.WaitSubmitted();
      Assert.Equal(0, errorCod);
      Assert.Equal("", msgError);
      MimeMessage mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(Assert.Single(smtp.ReceivedEmail).Data)));
      Assert.Equal("ana@localhost", Assert.Single(mail.To.Mailboxes).Address);
      Assert.Equal("Recordar Contraseña", mail.Subject);
      foreach (string part in new[] { "Ana Perez Lopez", "<b>TEST01</b>", "<b>secreto1</b>", "http://localhost/recordar/inicio.aspx" })
         Assert.Contains(part, mail.HtmlBody);
      Assert.Equal(1, Audits());
   }

   [Fact]
   public void UnknownUserGetsNoMail()
   {
      using SimpleSmtpServer smtp = SimpleSmtpServer.Start(int.Parse(Parameter("Z005", out _)));
      new prc_seg_recordar_clave().execute("NOBODY", out short errorCod, out string msgError);
      Assert.Equal(1, errorCod);
      Assert.Equal("Usuario no encontrado.", msgError);
      Assert.Equal(0, smtp.ReceivedEmailCount);
   }

   [Fact]
   public void MailNotSentIsNotAudited()
   {
      // No SMTP server is started here, so the connection is refused and the test expects the
      // audit row not to be written.
      new prc_seg_recordar_clave().execute("TEST01", out short errorCod, out string msgError);
      GXProcedure.WaitSubmitted();
      Assert.NotEqual(0, errorCod);
      Assert.Contains("refused", msgError);
      Assert.Equal(0, Audits());
   }

   [Fact]
   public void ReadsWindows1252Lines()
   {
      string file = Path.GetTempFileName();
      // The expected result joins the file's two lines with nothing between them.
      File.WriteAllBytes(file, new byte[] { 0x4C, 0xED, 0x6E, 0x65, 0x61, 0x0D, 0x0A, 0x73, 0x65, 0xF1, 0x61, 0x6C, 0x0D, 0x0A });
      new prc_leer_txt(context).execute(file, out string html);
      Assert.Equal("Líneaseñal", html);
   }

   [Fact]
   public void AppFolderIsAboveBin()
   {
      new prc_seg_getpatha_app(context).execute(out string pathApp);
      // The application folder is expected to be the parent of the test's base directory, with a
      // trailing separator kept from "../".
      Assert.Equal(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../")), pathApp);
      Assert.True(File.Exists(Path.Combine(pathApp, "static/formatos/Recordar_clave.html")));
   }

   [Fact]
   public void DecryptsWithAHexKeyOnly()
   {
      new prc_seg_desencriptar(context).execute(Clave, Key, out string plain);
      Assert.Equal("secreto1", plain);
      // A 32-character key that is not hex gives an empty result rather than an exception.
      new prc_seg_desencriptar(context).execute(Clave, "not a key of 32 hex digits here!", out plain);
      Assert.Equal("", plain);
   }

   [Fact]
   public void ReadsAStoredParameter()
   {
      Assert.Equal("localhost", Parameter("Z004", out string parFlg));
      Assert.Equal("S", parFlg);
      // An unknown parameter code gives an empty flag and an empty value, not an error.
      Assert.Equal("", Parameter("Z999", out parFlg));
      Assert.Equal("", parFlg);
   }
}
