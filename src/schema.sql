-- The tables of the users and of the audit, columns named after the attributes.
CREATE TABLE Usuario (
   UseCod     varchar(20)  NOT NULL PRIMARY KEY,
   UseMail    varchar(100),
   UseCorTra  varchar(100),
   UseApeMat  varchar(40),
   UseApePat  varchar(40),
   UseNom     varchar(60),
   UseKey     varchar(32),
   UseClave   varchar(200)
);

CREATE TABLE AuditoriaActividad (
   AActId      serial       NOT NULL PRIMARY KEY,
   AActUsu     varchar(20)  NOT NULL,
   AActUsuNom  varchar(200),
   AActPgm     varchar(60),
   AActPgmDes  varchar(200),
   AActDes     varchar(400),
   AActFecHor  timestamp    NOT NULL
);
