-- The price lists of the general supplier list (1) and of the wholesalers (Model.Entities.MayoristaProducto,
-- MayoristaProveedorProducto).
CREATE TABLE mayoristaproducto (
    MayoristaId integer,
    CVE_ART     text,
    PRECIO      double precision
);
