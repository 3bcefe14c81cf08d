-- A few codes of the SAT product and service catalogue (c_ClaveProdServ).
INSERT INTO codigoprodserv (codigo, descripcion) VALUES
    ('01010101', 'No existe en el catálogo'),
    ('43211500', 'Computadoras'),
    ('44121600', 'Suministros de escritorio'),
    ('50202300', 'Bebidas no alcohólicas'),
    ('53131600', 'Baño y cuidado corporal'),
    ('81111500', 'Ingeniería de software o hardware');
