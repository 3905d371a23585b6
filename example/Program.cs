/* The host's part, which the web application plays where it runs: it calls prc_seg_recordar_clave for the user
   code given on the command line and prints the result. It ends once the submitted audit has been written. */
using System;
using GeneXus.Procedure;
using GeneXus.Programs;

short errorCod;
string msgError;
new prc_seg_recordar_clave().execute(args[0], out errorCod, out msgError);
Console.WriteLine("ErrorCod: " + errorCod);
Console.WriteLine("MsgError: " + msgError);
GXProcedure.WaitSubmitted();
