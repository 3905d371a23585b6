-- The parameters table that the replacement of aprecpar2 reads, and the Z rows that point the mail at an SMTP
-- server on this machine: Z004 host, Z005 port, Z009 sender address, Z006 authentication and security (0: none).
CREATE TABLE Parametro (
   SisTip  varchar(1)   NOT NULL,
   ParCod  varchar(10)  NOT NULL,
   ParFlg  varchar(1)   NOT NULL,
   ParCon  varchar(200),
   PRIMARY KEY (SisTip, ParCod)
);

INSERT INTO Parametro VALUES ('Z', 'Z004', 'S', 'localhost');
INSERT INTO Parametro VALUES ('Z', 'Z005', 'S', '2525');
INSERT INTO Parametro VALUES ('Z', 'Z009', 'S', 'noreply@localhost');
INSERT INTO Parametro VALUES ('Z', 'Z006', 'S', '0');
