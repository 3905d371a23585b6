/* Stand-in for the GeneXus runtime, which no registry serves here: only the members that the program calls,
   written from its callers. Data stores are PostgreSQL (Npgsql), Decrypt64 is Twofish (BouncyCastle). */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using Npgsql;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace GeneXus.Application
{
   public interface IGxContext
   {
      short Gx_err { get; set; }
      GxFileIO FileIOInstance { get; }
      IGxDataStore GetDataStore( string name );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext context );
      void CloseConnections( );
   }

   public class GxContext : IGxContext
   {
      /* The settings that ship with the program: settings.ini beside the assemblies, key=value lines. */
      internal static string Setting( string key )
      {
         return settings.GetValueOrDefault(key, "");
      }

      public short Gx_err { get; set; }
      public GxFileIO FileIOInstance { get; } = new GxFileIO( );

      public IGxDataStore GetDataStore( string name )
      {
         return dataStores.GetValueOrDefault(name);
      }

      /* Stand-in: the application has no theme here. */
      public void SetDefaultTheme( string theme )
      {
      }

      /* Submitted work runs on the caller's databases, through connections of its own. */
      public void SetSubmitInitialConfig( IGxContext context )
      {
         foreach ( KeyValuePair<string, GxDataStore> store in ((GxContext)context).dataStores )
         {
            dataStores[store.Key] = new GxDataStore( store.Value.ConnectionString);
         }
      }

      public void CloseConnections( )
      {
         foreach ( GxDataStore store in dataStores.Values )
         {
            store.Close();
         }
      }

      internal Dictionary<string, GxDataStore> dataStores = new Dictionary<string, GxDataStore>();
      private static Dictionary<string, string> settings = LoadSettings();

      private static Dictionary<string, string> LoadSettings( )
      {
         Dictionary<string, string> values = new Dictionary<string, string>();
         foreach ( string line in File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(GxContext).Assembly.Location), "settings.ini")) )
         {
            int equals = line.IndexOf('=');
            if ( equals > 0 && ! line.StartsWith("#") )
            {
               values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
         }
         return values;
      }
   }

   /* Reads delimited text files; paths may be written Windows-style. */
   public class GxFileIO
   {
      public short dfropen( string fileName , int length , string fieldDelimiter , string stringDelimiter , string encoding )
      {
         Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
         try
         {
            reader = new StreamReader(fileName.Replace('\\', '/'), Encoding.GetEncoding(encoding));
            return 0;
         }
         catch ( IOException )
         {
            return -1;
         }
      }

      public short dfrnext( )
      {
         line = reader?.ReadLine();
         return (short)(line == null ? 1 : 0);
      }

      public short dfrgtxt( out string text , int length )
      {
         text = line.Length > length ? line.Substring(0, length) : line;
         return 0;
      }

      public short dfrclose( )
      {
         reader?.Dispose();
         reader = null;
         return 0;
      }

      private StreamReader reader ;
      private string line ;
   }
}

namespace GeneXus.Data
{
   public interface IGxDataStore
   {
      NpgsqlConnection Connection { get; }
   }

   internal class GxDataStore : IGxDataStore
   {
      internal GxDataStore( string connectionString )
      {
         ConnectionString = connectionString;
      }

      public NpgsqlConnection Connection
      {
         get {
            if ( connection == null )
            {
               connection = new NpgsqlConnection(ConnectionString);
               connection.Open();
            }
            return connection;
         }
      }

      internal void Close( )
      {
         connection?.Dispose();
         connection = null;
      }

      internal string ConnectionString ;
      private NpgsqlConnection connection ;
   }
}

namespace GeneXus.Data.NTier
{
   public static class DataStoreUtil
   {
      /* The data stores connect with the settings Connection-Default and Connection-AFPrivado. */
      public static void LoadDataStores( IGxContext context )
      {
         foreach ( string name in new string[] {"Default", "AFPrivado"} )
         {
            ((GxContext)context).dataStores[name] = new GxDataStore( GxContext.Setting("Connection-" + name));
         }
      }
   }

   public class Cursor
   {
      public Cursor( string sql )
      {
         Sql = sql;
      }

      internal string Sql ;
   }

   public class ForEachCursor : Cursor
   {
      public ForEachCursor( string sql ) : base( sql)
      {
      }
   }

   public class UpdateCursor : Cursor
   {
      public UpdateCursor( string sql ) : base( sql)
      {
      }
   }

   public interface IFieldGetter
   {
      string getVarchar( int column );
      bool wasNull( int column );
   }

   public interface IDataStoreHelper
   {
      Cursor[] getCursors( );
      void getResults( int cursor , IFieldGetter rslt , Object[] buf );
   }

   public interface IDataStoreProvider
   {
      void execute( int cursor , Object[] parms );
      int getStatus( int cursor );
      void close( int cursor );
   }

   /* Runs a helper's cursors on the Default data store: SQL with positional parameters $1, $2, ...; a ForEachCursor
      fills its buffers with the first row, through the helper's getResults. */
   public class DataStoreProvider : IDataStoreProvider, IFieldGetter
   {
      public DataStoreProvider( IGxContext context , IDataStoreHelper helper , Object[][] buffers )
      {
         this.context = context;
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors();
         status = new int[cursors.Length];
      }

      public void execute( int cursor , Object[] parms )
      {
         close(cursor);
         NpgsqlCommand command = new NpgsqlCommand(cursors[cursor].Sql, context.GetDataStore("Default").Connection);
         foreach ( Object parm in parms )
         {
            command.Parameters.Add(new NpgsqlParameter { Value = parm });
         }
         if ( cursors[cursor] is UpdateCursor )
         {
            command.ExecuteNonQuery();
            return;
         }
         reader = command.ExecuteReader();
         status[cursor] = reader.Read() ? 0 : 101;
         if ( status[cursor] == 0 )
         {
            helper.getResults(cursor, this, buffers[cursor]);
         }
      }

      public int getStatus( int cursor )
      {
         return status[cursor];
      }

      public void close( int cursor )
      {
         reader?.Dispose();
         reader = null;
      }

      public string getVarchar( int column )
      {
         return wasNull(column) ? "" : reader.GetString(column - 1);
      }

      public bool wasNull( int column )
      {
         return reader.IsDBNull(column - 1);
      }

      private IGxContext context ;
      private IDataStoreHelper helper ;
      private Object[][] buffers ;
      private Cursor[] cursors ;
      private int[] status ;
      private NpgsqlDataReader reader ;
   }
}

namespace GeneXus.Http.Server
{
   public class GxHttpRequest
   {
      public GxHttpRequest( IGxContext context )
      {
      }

      /* The web application's base URL, from the settings. */
      public string BaseURL
      {
         get {
            return GxContext.Setting("BaseURL");
         }
      }
   }
}

namespace GeneXus.Metadata
{
   public static class ClassLoader
   {
      /* Loads the assembly from the program's folder and calls the method; out values come back in args. */
      public static void Execute( string assemblyName , string nameSpace , string className , Object[] constructorArgs , string methodName , Object[] args )
      {
         Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(ClassLoader).Assembly.Location), assemblyName + ".dll"));
         Type type = assembly.GetType(nameSpace + "." + className, true);
         type.GetMethod(methodName).Invoke(Activator.CreateInstance(type, constructorArgs), args);
      }
   }
}

namespace GeneXus.Procedure
{
   public abstract class GXProcedure
   {
      public abstract void initialize( );

      public abstract void cleanup( );

      /* The caller's culture goes with the submitted work; WaitSubmitted waits until all of it has ended. */
      protected static WaitCallback PropagateCulture( WaitCallback callback )
      {
         CultureInfo culture = CultureInfo.CurrentCulture;
         Interlocked.Increment(ref submitted);
         return stateInfo => {
            CultureInfo.CurrentCulture = culture;
            try
            {
               callback(stateInfo);
            }
            finally
            {
               Interlocked.Decrement(ref submitted);
            }
         };
      }

      public static void WaitSubmitted( )
      {
         SpinWait.SpinUntil(() => Volatile.Read(ref submitted) == 0);
      }

      /* Stand-in: in the web application the host decides when to end. */
      protected void exitApplication( )
      {
      }

      /* Twofish over base64, the key given as 32 hex digits; "" for a key it cannot use. */
      protected string Decrypt64( string value , string key )
      {
         if ( key.Length != 32 )
         {
            return "";
         }
         try
         {
            TwofishEngine engine = new TwofishEngine();
            engine.Init(false, new KeyParameter(Convert.FromHexString(key)));
            byte[] data = Convert.FromBase64String(value);
            for ( int i = 0 ; i + 16 <= data.Length ; i += 16 )
            {
               engine.ProcessBlock(data, i, data, i);
            }
            return Encoding.UTF8.GetString(data).TrimEnd('\0', ' ');
         }
         catch ( FormatException )
         {
            return "";
         }
      }

      protected IGxContext context ;
      protected bool IsMain ;
      private static int submitted ;
   }
}

namespace GeneXus.Utils
{
   public static class StringUtil
   {
      public static string Trim( string value )
      {
         return value.Trim(' ');
      }

      public static string RTrim( string value )
      {
         return value.TrimEnd(' ');
      }

      public static int StrCmp( string left , string right )
      {
         return string.CompareOrdinal(left, right);
      }

      public static string StringReplace( string value , string oldValue , string newValue )
      {
         return value.Replace(oldValue, newValue);
      }
   }

   public static class NumberUtil
   {
      /* The number that the text holds, 0 where it holds none. */
      public static decimal Val( string value , string decimalPoint )
      {
         decimal number;
         return decimal.TryParse(value.Trim().Replace(decimalPoint, "."), NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : 0;
      }
   }

   public static class GXUtil
   {
      public static void SaveToEventLog( string source , Exception e )
      {
         Console.Error.WriteLine(source + ": " + e);
      }
   }

   public class GxSimpleCollection<T> : List<T>
   {
      public string ToJSonString( bool includeState )
      {
         return JsonSerializer.Serialize(this);
      }
   }
}
