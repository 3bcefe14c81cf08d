-- The DIOT third-party types (Model.Entities.TIPO_TERCERO).
CREATE TABLE tipo_tercero (
    TIPO        integer,
    DESCRIPCION text
);
