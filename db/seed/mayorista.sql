-- The general supplier list (1) and the three wholesalers of the wholesalers' window; their price files
-- hold the product key in column 1 and the price in column 2 until configured otherwise.
INSERT INTO mayorista (Id, Nombre, ColumnaClave, ColumnaPrecio) VALUES
    (1, 'GENERAL', 1, 2),
    (2, 'MAYORISTA 1', 1, 2),
    (3, 'MAYORISTA 2', 1, 2),
    (4, 'MAYORISTA 3', 1, 2);
