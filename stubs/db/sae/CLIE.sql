CREATE TABLE CLIE (
    CLAVE       varchar(10) PRIMARY KEY,
    STATUS      varchar(1),
    NOMBRE      varchar(254),
    RFC         varchar(15),
    LIMCRED     real,
    CON_CREDITO varchar(1),
    SALDO       double precision NOT NULL DEFAULT 0
);
