-- The DIOT operation types of each third-party type (Model.Entities.OPER_TERCERO).
CREATE TABLE oper_tercero (
    TIPO        integer,
    TIP_TERCERO integer,
    DESCRIPCION text
);
