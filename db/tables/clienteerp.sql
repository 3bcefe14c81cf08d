CREATE TABLE clienteerp (
    CLAVE        varchar(10) PRIMARY KEY,
    NOMBRE       varchar(254),
    TIPO_CLIENTE varchar(5)
);
