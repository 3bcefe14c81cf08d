-- The folio counter of the phase I purchase orders: the last folio given.
INSERT INTO folioordencompra (numerofolio) VALUES (0);
