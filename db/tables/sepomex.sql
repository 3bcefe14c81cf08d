-- The SEPOMEX postal codes (Model.Entities.Sepomex): one row a neighbourhood.
CREATE TABLE sepomex (
    Estado       text,
    Municipio    text,
    Ciudad       text,
    Colonia      text,
    CodigoPostal text
);
